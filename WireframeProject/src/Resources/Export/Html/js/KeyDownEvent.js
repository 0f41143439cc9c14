$('#i{Current.UniqueId:N}').keydown(function () \{ {Actions} \});

$('#i{Current.UniqueId:N}').keyup(function () \{ {Actions} \});

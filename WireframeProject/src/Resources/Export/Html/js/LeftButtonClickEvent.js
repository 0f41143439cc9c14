$('#i{Current.UniqueId:N}').click(function () \{ {Actions} \});

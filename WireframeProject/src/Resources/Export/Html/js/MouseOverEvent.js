$('#i{Current.UniqueId:N}').mouseenter(function () \{ {Actions} \});

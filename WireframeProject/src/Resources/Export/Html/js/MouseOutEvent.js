$('#i{Current.UniqueId:N}').mouseleave(function () \{ {Actions} \});

$('#i{Current.UniqueId:N}').bind('contextmenu', function () \{ {Actions} return false; \});

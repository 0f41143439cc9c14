$('#i{Current.UniqueId:N} li').click(function () \{ {Actions} \});

OnSwipe('{Current.UniqueId:N}', 'left', function () \{ {Actions} \});

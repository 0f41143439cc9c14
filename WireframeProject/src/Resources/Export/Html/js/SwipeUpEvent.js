OnSwipe('{Current.UniqueId:N}', 'up', function () \{ {Actions} \});

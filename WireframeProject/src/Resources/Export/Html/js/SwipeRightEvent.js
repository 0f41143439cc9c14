OnSwipe('{Current.UniqueId:N}', 'right', function () \{ {Actions} \});

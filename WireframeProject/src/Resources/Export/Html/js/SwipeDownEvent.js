OnSwipe('{Current.UniqueId:N}', 'down', function () \{ {Actions} \});

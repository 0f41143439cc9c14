$(window).resize(function () \{ {Actions} \});

OpenScreen('{Action.LinkTo?.UniqueId:N}');

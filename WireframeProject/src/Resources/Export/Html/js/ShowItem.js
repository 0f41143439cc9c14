ShowItem('{Action.ItemToShow?.UniqueId:N}');

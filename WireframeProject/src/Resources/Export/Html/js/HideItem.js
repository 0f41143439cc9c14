HideItem('{Action.ItemToHide?.UniqueId:N}');

DisableItem('{Action.TargetItem?.UniqueId:N}');

EnableItem('{Action.TargetItem?.UniqueId:N}');

ToggleButtonOn('{Action.TargetItem?.UniqueId:N}');

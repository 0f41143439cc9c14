ToggleDisable('{Action.TargetItem?.UniqueId:N}');

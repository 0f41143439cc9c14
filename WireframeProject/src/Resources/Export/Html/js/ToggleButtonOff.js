ToggleButtonOff('{Action.TargetItem?.UniqueId:N}');

SelectTab('{Action.TargetPanel?.UniqueId:N}', '{Action.ChangeToItem?.Uid:N}');

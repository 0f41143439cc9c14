ToggleVisibility('{Action.Item?.UniqueId:N}');

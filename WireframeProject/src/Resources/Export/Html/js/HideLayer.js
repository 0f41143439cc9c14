HideLayer('{Action.Item?.UniqueId:N}');

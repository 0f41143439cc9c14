ShowLayer('{Action.Item?.UniqueId:N}');

ShowJustOneLayer('{Action.Item?.UniqueId:N}');

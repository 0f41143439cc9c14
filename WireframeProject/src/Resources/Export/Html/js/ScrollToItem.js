ScrollToItem('{Action.ContainerParent:N}', '{Action.ItemToShow?.UniqueId:N}');

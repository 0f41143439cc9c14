ScrollByValue('{Action.ContainerGuid:N}', {Action.X}, {Action.Y});

SetVariableValue('{Action.Variable?.VariableName$jsstrip}', '{Action.Type}', '{Action.Value$jsstrip}');

CheckRadioButton('{Action.RadioButton?.UniqueId:N}');

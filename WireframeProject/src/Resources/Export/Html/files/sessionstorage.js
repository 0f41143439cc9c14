// Prototype variables, kept for the browser session so every screen sees the same values.
// Falls back to memory (lost on the next screen) where sessionStorage is not available.
var variablesMemory = {};

function GetVariable(name) {
    try { return window.sessionStorage.getItem('var_' + name); }
    catch (e) { return variablesMemory.hasOwnProperty(name) ? variablesMemory[name] : null; }
}

function StoreVariable(name, value) {
    try { window.sessionStorage.setItem('var_' + name, value); }
    catch (e) { variablesMemory[name] = value; }
}

// Sets the default values of the variables that have no value yet.
function InitVariables(defaults) {
    for (var name in defaults) {
        if (GetVariable(name) === null) {
            StoreVariable(name, defaults[name]);
        }
    }
}

// Layers of a screen: hidden until an action shows one; the last one shown is on top.
var topLayerIndex = 2000;

function ShowLayer(id) {
    topLayerIndex++;
    $('#l' + id).css('z-index', topLayerIndex).show();
}

function HideLayer(id) {
    $('#l' + id).hide();
}

function ShowJustOneLayer(id) {
    $('.layer').not('#l' + id).hide();
    ShowLayer(id);
}

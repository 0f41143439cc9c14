// Runtime of the exported prototype: what the action and event scripts call.
// Items are "i" + id, tab contents "t" + id, scrolling containers (scroll panels, tabs) "c" + id, layers "l" + id.

function OpenScreen(id) {
    if (id == '') return;
    // Into the "screen" frame of index.html (its second frame; frames['screen'] would give
    // window.screen); a page opened on its own navigates itself.
    var target = window.top.frames.length > 1 ? window.top.frames[1] : window;
    target.location.href = 'a' + id + '.html';
}

function ShowItem(id) { $('#i' + id).show(); }
function HideItem(id) { $('#i' + id).hide(); }
function ToggleVisibility(id) { $('#i' + id).toggle(); }

function SetDisabled(id, disabled) {
    var item = $('#i' + id);
    item.toggleClass('disabled', disabled);
    item.find('input, textarea, select').attr('disabled', disabled);
}
function EnableItem(id) { SetDisabled(id, false); }
function DisableItem(id) { SetDisabled(id, true); }
function ToggleDisable(id) { SetDisabled(id, !$('#i' + id).hasClass('disabled')); }

function ToggleButtonOn(id) { $('#i' + id).addClass('toggled'); }
function ToggleButtonOff(id) { $('#i' + id).removeClass('toggled'); }

function CheckRadioButton(id) {
    var radio = $('#i' + id);
    $('.radiobutton[data-group="' + radio.attr('data-group') + '"]').removeClass('checked');
    radio.addClass('checked');
}

function SelectTab(panelId, tabId) {
    var panel = $('#i' + panelId);
    panel.children('.tabContent').hide();
    panel.children('.tabHeaders').children('a').removeClass('tabSelected');
    $('#t' + tabId).show();
    $('#h' + tabId).addClass('tabSelected');
}

function ScrollByValue(containerId, x, y) {
    var container = $('#c' + containerId);
    container.scrollLeft(container.scrollLeft() + x);
    container.scrollTop(container.scrollTop() + y);
}

// A container id of all zeros means the item is not inside a scroll panel or tab: the page scrolls.
function ScrollToItem(containerId, id) {
    if (/^0+$/.test(containerId)) $.scrollTo('#i' + id);
    else $('#c' + containerId).scrollTo('#i' + id);
}

function SetVariableValue(name, type, value) {
    var current = GetVariable(name);
    if (type == 'Increment') value = (parseFloat(current) || 0) + (parseFloat(value) || 1);
    else if (type == 'Decrement') value = (parseFloat(current) || 0) - (parseFloat(value) || 1);
    StoreVariable(name, value);
    ShowVariables();
}

function ShowVariables() {
    $('.variable').each(function () {
        var value = GetVariable($(this).attr('data-variable'));
        if (value !== null) $(this).text(value);
    });
}

// Calls handler when a touch or mouse drag over the item ends 50px or more away in direction.
function OnSwipe(id, direction, handler) {
    var start = null;
    function point(e) {
        var t = e.originalEvent && e.originalEvent.changedTouches ? e.originalEvent.changedTouches[0] : e;
        return { x: t.pageX, y: t.pageY };
    }
    $('#i' + id).bind('mousedown touchstart', function (e) { start = point(e); });
    $('#i' + id).bind('mouseup touchend', function (e) {
        if (start == null) return;
        var end = point(e), dx = end.x - start.x, dy = end.y - start.y;
        start = null;
        if ((direction == 'left' && dx <= -50) || (direction == 'right' && dx >= 50) ||
            (direction == 'up' && dy <= -50) || (direction == 'down' && dy >= 50)) handler();
    });
}

// Annotation marks: only for items on this screen, next to the item; a click shows the fields.
function ToggleAnnotation(id) {
    var box = $('#n' + id);
    box.children('.annotationFields').toggle();
    box.children('.annotationGap').attr('src', box.children('.annotationFields').is(':visible') ? 'annotationgap_clicked.png' : 'annotationgap.png');
}

$(function () {
    ShowVariables();
    $('.checkbox').click(function () { if (!$(this).hasClass('disabled')) $(this).toggleClass('checked'); });
    $('.radiobutton').click(function () { if (!$(this).hasClass('disabled')) CheckRadioButton(this.id.substring(1)); });
    $('.listbox li').click(function () {
        var selected = this.className != '';
        if (!$(this).closest('.multiselect').length) $(this).siblings().removeClass();
        $(this).removeClass();
        if (!selected) $(this).addClass('selected');
    });
    $('.annotationBox').each(function () {
        var item = $('#i' + this.id.substring(1));
        if (item.length == 0) $(this).remove();
        else $(this).css(item.offset());
    });
});

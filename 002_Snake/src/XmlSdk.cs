/// <summary>
/// UI event and widget kinds, both numbered from 1, so 0 names no member.
/// </summary>
public enum my_UiEventType
{
    click = 1,
    down,
    enter,
    exit,
    up,
    select,
    desekect,
    drag,
    enddrag,
    drop,
    scroll,
    move,

}

public enum my_WidgetEvent
{
    button = 1,
    slider,
    toggle,
    scrollbar,
    inputField_C,
    inputField_E,
}

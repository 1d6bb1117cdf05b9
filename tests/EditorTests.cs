/*
 * Checks that M4ConditionStringFormat.LabelFormat builds a condition's label from its type, target
 * and values. Condition builds each M4ConditionData and turns the values into a list.
 */
using System.Collections.Generic;
using System.Linq;
using M4Editor.EventEditor;
using Xunit;

/// The event editor's condition labels.
public class EditorTests
{
    static M4ConditionData Condition(M4ConditionType type, string target, params string[] values) =>
        new M4ConditionData { condition = type, target = target, values = values.ToList() };

    [Fact]
    public void ConditionLabelsReadTheirTargetAndValues()
    {
        Assert.Equal("點擊按鈕", M4ConditionStringFormat.LabelFormat(Condition(M4ConditionType.click, "按鈕")));
        Assert.Equal("模型動畫open播放完畢", M4ConditionStringFormat.LabelFormat(Condition(M4ConditionType.ani_finish, "模型", "open")));
        // is_event_active turns its "false" value into a word, not the literal text. probability
        // takes no target and puts its value before the label.
        Assert.Equal("開門關閉", M4ConditionStringFormat.LabelFormat(Condition(M4ConditionType.is_event_active, "開門", "false")));
        Assert.Equal("30%機率", M4ConditionStringFormat.LabelFormat(Condition(M4ConditionType.probability, null, "30")));
        Assert.Equal("分數 > 5", M4ConditionStringFormat.LabelFormat(Condition(M4ConditionType.value_more_than, "分數", "5")));
    }
}

/*
 * Reads one special assignment: start day, deadline, whether it ends on the deadline, assignment
 * type, reward and penalty.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class SpecialAssignmentData : BaseData
{
    public int Day;
    public int Deadline;
    public bool FinishesOnDeadline;
    public SpecialAssignmentTypes Assignment;
    public int Reward;
    public int Penalty;

    protected override void LoadFromJson(JsonData data)
    {
        data.TryGetValue("day", out Day);
        data.TryGetValue("deadline", out Deadline);
        // This key is camelCase, unlike the snake_case keys in the other records.
        data.TryGetValue("finishesOnDeadline", out FinishesOnDeadline);
        // The result of the type parse is ignored, so the record loads even when "assignment" is
        // missing or unreadable.
        BaseData.TryParseEnum<SpecialAssignmentTypes>(data, "assignment", out Assignment);
        data.TryGetValue("reward", out Reward);
        data.TryGetValue("penalty", out Penalty);
    }
}

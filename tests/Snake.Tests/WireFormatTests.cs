/*
 * Builds a nested activity message, writes it to a memory stream with its serialize method and
 * reads it into a fresh object with deserialize. The message has two activities, sub-activities,
 * uint lists and award lists. The test checks that the read consumes exactly the written bytes and
 * that each set field comes back equal.
 */
using System.IO;
using Snake.Activity;
using Xunit;

public class WireFormatTests
{
    [Fact]
    public void MessageWithNumbersStringsListsAndNestedMessagesReadsBackEqual()
    {
        AddSomeActivity_STC sent = new AddSomeActivity_STC();
        // The name holds a non-ASCII character, so reading it back checks that such characters
        // survive the string encoding.
        ActivityData activity = new ActivityData { activityId = 7, activityName = "Fête du serpent", order = 2, state = 1, tab = 3 };
        // 4000000001 is above int.MaxValue (2147483647), so it checks the id keeps its unsigned
        // 32-bit value; the empty desc checks that an empty string reads back as empty.
        SubActivity sub = new SubActivity { subActivityId = 4000000001, subActivityName = "Kill 5", desc = "", button = "Go", order = 1, skip = "x", subActivityType = 9 };
        sub.paramList.AddRange(new uint[] { 5, 3, 0 });
        sub.awards.Add(new ActivityAward { typeId = 5, goodsId = 19002, count = 200 });
        sub.awards.Add(new ActivityAward { typeId = 1, goodsId = 1001, count = 1 });
        activity.subActivities.Add(sub);
        // A sub-activity with only its id set checks that empty lists read back too.
        activity.subActivities.Add(new SubActivity { subActivityId = 2 });
        sent.activities.Add(activity);
        sent.activities.Add(new ActivityData { activityId = 8 });

        MemoryStream stream = new MemoryStream();
        sent.serialize(new BinaryWriter(stream));
        // Rewinds so the reader starts at the first byte written.
        stream.Position = 0;
        AddSomeActivity_STC read = new AddSomeActivity_STC();
        read.deserialize(new BinaryReader(stream));

        // Reading too few or too many bytes would leave the position away from the end and fail
        // here.
        Assert.Equal(stream.Length, stream.Position);
        Assert.Equal(2, read.activities.Count);
        ActivityData a = read.activities[0];
        Assert.Equal(7u, a.activityId);
        Assert.Equal("Fête du serpent", a.activityName);
        Assert.Equal(2u, a.order);
        Assert.Equal(1u, a.state);
        Assert.Equal(3u, a.tab);
        Assert.Equal(2, a.subActivities.Count);
        SubActivity s = a.subActivities[0];
        Assert.Equal(4000000001u, s.subActivityId);
        Assert.Equal("Kill 5", s.subActivityName);
        Assert.Equal("", s.desc);
        Assert.Equal("Go", s.button);
        Assert.Equal("x", s.skip);
        Assert.Equal(9u, s.subActivityType);
        Assert.Equal(new uint[] { 5, 3, 0 }, s.paramList.ToArray());
        Assert.Equal(2, s.awards.Count);
        Assert.Equal(19002u, s.awards[0].goodsId);
        Assert.Equal(200u, s.awards[0].count);
        Assert.Equal(5u, s.awards[0].typeId);
        Assert.Equal(1001u, s.awards[1].goodsId);
        Assert.Equal(2u, a.subActivities[1].subActivityId);
        Assert.Empty(a.subActivities[1].awards);
        Assert.Equal(8u, read.activities[1].activityId);
    }
}

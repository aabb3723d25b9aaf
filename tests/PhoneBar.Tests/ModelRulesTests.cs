/*
 * Checks server strings mapped to enums, the booked-pause name marker and the equality rules of
 * pauses, channels and users.
 */
using System;
using PhoneBar.Model;
using Xunit;

namespace PhoneBar.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void ServerStringsBecomeEnums()
        {
            // Matching ignores case, so "outbound" gives OUTBOUND; a missing or unknown string
            // throws ArgumentException rather than giving a default.
            Assert.Equal(QueueTypeEnum.OUTBOUND, new Queue { type = "outbound" }.EQueueType);
            Assert.Equal(AsteriskStatusEnum.RINGINUSE, new Agent { state = "RingInUse" }.AsteriskState);
            Assert.Throws<ArgumentException>(() => new Queue().EQueueType);
            Assert.Throws<ArgumentException>(() => new Agent { state = "away" }.AsteriskState);
        }

        [Fact]
        public void BookedPauseIsMarkedInItsDisplayName()
        {
            var pause = new Pause { Id = 1, Name = "Lunch" };
            Assert.Equal("Lunch", pause.DisplayName);

            pause.IsBookedPause = true;
            // A booked pause shows its name with a leading #.
            Assert.Equal("#Lunch", pause.DisplayName);
        }

        [Fact]
        public void EqualityRules()
        {
            // Pauses compare by Id and Name, with null and empty names equal; channels compare by
            // Name the same way, and their two-argument form is true for two nulls but false for
            // one; users compare by id alone.
            Assert.True(new Pause { Id = 1, Name = "Lunch" }.Equals(new Pause { Id = 1, Name = "Lunch" }));
            Assert.False(new Pause { Id = 1, Name = "Lunch" }.Equals(new Pause { Id = 1, Name = "Break" }));
            Assert.True(new Pause { Id = 2 }.Equals(new Pause { Id = 2, Name = "" }));
            Assert.False(new Pause().Equals(null));

            var channel = new Channel();
            Assert.True(channel.Equals(new Channel { Name = "" }));
            Assert.True(channel.Equals(null, null));
            Assert.False(channel.Equals(null, new Channel()));
            Assert.True(channel.Equals(new Channel { Name = "SIP/1" }, new Channel { Name = "SIP/1" }));

            Assert.True(new User { id = 5, name = "a" }.Equals(new User { id = 5, name = "b" }));
            Assert.False(new User { id = 5 }.Equals(null));
        }
    }
}

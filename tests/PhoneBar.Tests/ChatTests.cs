/*
 * Tests how chat messages and users from the server deserialise and convert into their view
 * models.
 */
using System;
using Newtonsoft.Json;
using PhoneBar.GUI.GUIModels;
using PhoneBar.Model;
using Xunit;

namespace PhoneBar.Tests
{
    public class ChatTests
    {
        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        [InlineData("true", true)]
        [InlineData("\"true\"", true)]
        [InlineData("\"1\"", true)]
        [InlineData("\"no\"", false)]
        public void ReadFlagAcceptsTheServersForms(string read, bool expected)
        {
            // The read flag is true for 1, true, "true" and "1", and false for 0 and "no", whether
            // sent as a number, boolean or string.
            var item = JsonConvert.DeserializeObject<ChatMessageItem>("{\"id\":1,\"read\":" + read + "}");

            Assert.Equal(expected, item.read);
        }

        [Fact]
        public void MessageDateIsTheUpdateUnlessUnset()
        {
            var created = new DateTime(2024, 5, 1, 9, 0, 0);
            var item = new ChatMessageItem { id = 4, body = "hi", read = true, createdAt = created, FromId = 2, ToId = 3 };

            // RxDate is createdAt while updatedAt is unset, and updatedAt once it is set, here
            // five minutes later.
            var message = (ChatMessageViewModel)item;
            Assert.Equal(created, message.RxDate);
            Assert.True(message.ReadStatus);
            Assert.Equal("hi", message.Message);

            item.updatedAt = created.AddMinutes(5);
            Assert.Equal(created.AddMinutes(5), ((ChatMessageViewModel)item).RxDate);

            // A chat user's LastMessageAt is its last message's RxDate.
            var user = new ChatUserViewModel { LastMessage = message };
            Assert.Equal(created, user.LastMessageAt);
        }

        [Fact]
        public void MessageUserConvertsWithItsExtensionAndLastMessage()
        {
            // _internal carries the extension and comes out as @internal on the view model; a null
            // user converts to null.
            var messageUser = new MessageUser
            {
                id = 9,
                fullname = "Ada Agent",
                _internal = 201,
                lastMessage = new ChatMessageItem { id = 1, body = "ping", read = true }
            };

            var viewModel = (MessageUserViewModel)messageUser;

            Assert.Equal(201, viewModel.@internal);
            Assert.Equal("Ada Agent", viewModel.fullname);
            Assert.Equal("ping", viewModel.lastMessage.body);
            Assert.True(viewModel.lastMessage.read);
            Assert.Null((MessageUserViewModel)(MessageUser)null);
        }
    }
}

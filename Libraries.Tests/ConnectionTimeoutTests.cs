/*
 * Checks that TCP and serial connection timeouts keep an out-of-range value, report it through
 * IsValid, Error and the Value indexer, and raise one PropertyChanged. The limits are 150 to 10000
 * ms for TCP and 1500 to 10000 ms for serial, both ends inclusive.
 */
using CommunicationManager;
using Xunit;

namespace Libraries.Tests
{
    public class ConnectionTimeoutTests
    {
        [Theory]
        [InlineData("tcp", 149, false)]
        [InlineData("tcp", 150, true)]
        [InlineData("tcp", 10000, true)]
        [InlineData("tcp", 10001, false)]
        [InlineData("com", 1499, false)]
        [InlineData("com", 1500, true)]
        [InlineData("com", 10001, false)]
        public void ValueOutsideLimitsIsKeptAndReported(string kind, int value, bool isValid)
        {
            // dynamic lets one test body drive both types through members they share by name.
            dynamic timeout = kind == "tcp" ? new TcpConnectionTimeout() : new ComConnectionTimeout();
            var changed = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)timeout).PropertyChanged += (_, e) => changed.Add(e.PropertyName);

            timeout.Value = value;

            Assert.Equal(value, (int)timeout.Value);
            Assert.Equal(isValid, (bool)timeout.IsValid);
            // Exactly one notification, named Value, is raised even when the value is invalid.
            Assert.Equal(new[] { "Value" }, changed);
            string error = timeout.Error;
            if (isValid)
                Assert.Empty(error);
            else
                Assert.Equal(kind == "tcp" ? "The timeout must be from 150 to 10000 ms" : "The timeout must be from 1500 to 10000 ms", error);
            Assert.Equal(error, (string)timeout["Value"]);
        }
    }
}

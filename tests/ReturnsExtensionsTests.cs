/*
 * Tests the Returns overloads on a mocked repository. A list given for an IQueryable method must
 * be queried live rather than copied, and inline values must serve both IQueryable and IEnumerable
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using Moq;
using Xunit;

namespace ZenreRa.Infrastructure.Moq.Tests
{
    public interface IRepository
    {
        IQueryable<string> Query();
        IEnumerable<string> List();
    }

    public class ReturnsExtensionsTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with a fresh mock.
        /// </summary>
        private readonly Mock<IRepository> mock = new Mock<IRepository>();

        [Fact]
        public void Returns_Sequence_QueryableOverUncopiedSource()
        {
            var names = new List<string> { "Bob" };
            mock.Setup(x => x.Query()).Returns(names);
            // Added after Setup, so Fred must still appear in the Where filter below.
            names.Add("Fred");

            Assert.Equal(new[] { "Fred" }, mock.Object.Query().Where(n => n.StartsWith("F")));
            // Equal to the full list, so both Bob and Fred are returned.
            Assert.Equal(names, mock.Object.Query());
        }

        [Fact]
        public void Returns_InlineValues_ForQueryable()
        {
            mock.Setup(x => x.Query()).Returns("Bob", "Fred", "Ann");

            Assert.Equal(new[] { "Bob", "Fred", "Ann" }, mock.Object.Query());
        }

        [Fact]
        public void Returns_InlineValues_ForEnumerable()
        {
            mock.Setup(x => x.List()).Returns("Bob", "Fred", "Ann");

            Assert.Equal(new[] { "Bob", "Fred", "Ann" }, mock.Object.List());
        }
    }
}

/*
 * Sets up a mocked repository's methods with Returns and prints each result, first from a list,
 * then filtered with Where, then from inline values for a query and for a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;

namespace ZenreRa.Infrastructure.Moq.Example
{
    public interface ICustomerRepository
    {
        IQueryable<string> GetCustomers();
        IEnumerable<int> GetOrderNumbers();
    }

    public static class Program
    {
        public static void Main()
        {
            var mock = new Mock<ICustomerRepository>();
            var customers = new List<string> { "Bob", "Fred" };
            mock.Setup(x => x.GetCustomers()).Returns(customers);
            // Added after Setup, so whether Frank appears in the printed line shows whether
            // Returns kept the list itself or a copy of it.
            customers.Add("Frank");
            Console.WriteLine("From a list:  " + string.Join(", ", mock.Object.GetCustomers()));
            Console.WriteLine("Starting F:   " + string.Join(", ", mock.Object.GetCustomers().Where(c => c.StartsWith("F"))));

            // Setting up the same call again replaces the list-based result with these inline
            // values.
            mock.Setup(x => x.GetCustomers()).Returns("Ann", "Joe");
            Console.WriteLine("Inline:       " + string.Join(", ", mock.Object.GetCustomers()));

            mock.Setup(x => x.GetOrderNumbers()).Returns(1, 2, 3);
            Console.WriteLine("Enumerable:   " + string.Join(", ", mock.Object.GetOrderNumbers()));
        }
    }
}

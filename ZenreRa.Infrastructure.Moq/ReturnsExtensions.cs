using System.Collections.Generic;
using System.Linq;

namespace ZenreRa.Infrastructure.Moq
{
    using global::Moq.Language;
    using global::Moq.Language.Flow;

    /// <summary>
    /// Extension methods that provide collection and array-based 
    /// support for <see cref="IReturns{TMock,TRetVal}.Returns(object)"/>.
    /// </summary>
    public static class ReturnsExtensions
    {
        /// <summary>
        /// Specifies a value to return from a queryable method invocation.
        /// </summary>
        public static IReturnsResult<TMock> Returns<TMock, TResult>(
            this IReturns<TMock, IQueryable<TResult>> setup,
            IEnumerable<TResult> entities)
            where TMock : class
        {
            // AsQueryable wraps the sequence without copying it, so queries run in memory over the
            // source. Each call to the mock gets the same queryable, and later changes to a source
            // list show up in it.
            return setup.Returns(entities.AsQueryable());
        }

        /// <summary>
        /// Specifies a value to return from a method invocation returning
        /// <see cref="IQueryable{T}"/>, from an inline sequence of values.
        /// </summary>
        /// <example>
        /// <code>
        /// Mock&lt;ICustomerRepository&gt; mock = new Mock&lt;ICustomerRepository&gt;();
        /// 
        /// mock.Setup(x => x.GetCustomers()).Returns(new []
        /// {
        ///     new Customer { Name = "Bob" },
        ///     new Customer { Name = "Fred" }
        /// });
        /// </code>
        /// </example> 
        public static IReturnsResult<TMock> Returns<TMock, TResult>(
            this IReturns<TMock, IQueryable<TResult>> setup,
            params TResult[] entities)
            where TMock : class
        {
            return setup.Returns(entities.AsQueryable());
        }

        /// <summary>
        /// Lets a method returning IEnumerable&lt;TResult&gt; be set up from inline values, the
        /// same way as the IQueryable overload above.
        /// </summary>
        public static IReturnsResult<TMock> Returns<TMock, TResult>(
            this IReturns<TMock, IEnumerable<TResult>> setup,
            params TResult[] entities)
            where TMock : class
        {
            // AsEnumerable changes only the static type. The array is passed as
            // IEnumerable<TResult>, so the call binds to the setup's own Returns rather than back
            // to this params overload.
            return setup.Returns(entities.AsEnumerable());
        }
    }
}

// Stand-in for the Dapper.Contrib package (not served here): the three mapping attributes that
// NORREVO.Common's PactLoggingEntity carries. They only mark members; nothing here talks to a database.
namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName) => Name = tableName;

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ExplicitKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ComputedAttribute : Attribute
    {
    }
}

// Stand-in for the SqlSugar ORM (not served by NuGet): only the expression builder and the SQL
// function the controllers call. The built expressions run through linq2db.
using System;
using System.Linq.Expressions;
using LinqToDB;

namespace SqlSugar
{
    /// <summary>
    /// Joins conditions with AndAlso; without any condition the expression is always true.
    /// </summary>
    public class Expressionable<T>
    {
        private Expression<Func<T, bool>> expression;

        public Expressionable<T> And(Expression<Func<T, bool>> exp)
        {
            if (expression == null)
            {
                expression = exp;
                return this;
            }
            var body = new ParameterReplacer(exp.Parameters[0], expression.Parameters[0]).Visit(exp.Body);
            expression = Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expression.Body, body), expression.Parameters);
            return this;
        }

        public Expressionable<T> AndIF(bool isAnd, Expression<Func<T, bool>> exp)
        {
            return isAnd ? And(exp) : this;
        }

        public Expression<Func<T, bool>> ToExpression()
        {
            return expression ?? (a => true);
        }

        private sealed class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == from ? to : node;
            }
        }
    }

    public static class Expressionable
    {
        public static Expressionable<T> Create<T>()
        {
            return new Expressionable<T>();
        }
    }

    public static class SqlFunc
    {
        /// <summary>
        /// Runs in SQL as LIKE value || '%'.
        /// </summary>
        [Sql.Expression("{0} LIKE {1} || '%'", IsPredicate = true, ServerSideOnly = true)]
        public static bool StartsWith(string thisValue, string parameterValue)
        {
            throw new NotSupportedException("SqlFunc.StartsWith runs only inside a query.");
        }
    }
}

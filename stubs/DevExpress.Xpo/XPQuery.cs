// Stand-in for DevExpress XPO's XPQuery<T>: LINQ over the objects of T that the session loads from the database
// (LINQ to Objects on the loaded objects, not SQL). Written from how this code calls XPO.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DevExpress.Xpo
{
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        readonly Session _session;

        public XPQuery(Session session) { _session = session; Expression = Expression.Constant(this); Provider = new XPQueryProvider(this); }
        /// <summary>
        /// The inTransaction argument is ignored in this stub, whereas in XPO it runs the query in
        /// transaction mode, so that the session's uncommitted changes are taken into account.
        /// </summary>
        public XPQuery(Session session, bool inTransaction) : this(session) { }

        public Session Session => _session;
        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider { get; }

        internal IQueryable<T> Loaded() => _session.GetObjects(Metadata.XPClassInfo.Get(typeof(T)), null, false).Cast<T>().AsQueryable();

        public IEnumerator<T> GetEnumerator() => Loaded().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Runs a query built on this XPQuery by putting the loaded objects in its place.</summary>
        sealed class XPQueryProvider : IQueryProvider
        {
            readonly XPQuery<T> _root;
            public XPQueryProvider(XPQuery<T> root) { _root = root; }

            Expression Rewrite(Expression e) => new NullSafe().Visit(new Replacer(_root).Visit(e));

            public IQueryable CreateQuery(Expression expression)
            {
                var element = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                    .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
                return (IQueryable)Activator.CreateInstance(typeof(XPQueryResult<>).MakeGenericType(typeof(T), element), this, expression);
            }
            public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new XPQueryResult<TElement>(this, expression);
            public object Execute(Expression expression) => Expression.Lambda(Rewrite(expression)).Compile().DynamicInvoke();
            public TResult Execute<TResult>(Expression expression)
            {
                var run = Expression.Lambda<Func<TResult>>(Rewrite(expression)).Compile();
                try { return run(); }
                catch (InvalidOperationException) when (expression is MethodCallExpression call && call.Method.DeclaringType == typeof(Queryable)
                    && (call.Method.Name == "Max" || call.Method.Name == "Min" || call.Method.Name == "Average"))
                {
                    // As in SQL, the aggregate of no rows is NULL, read as the type's default value.
                    return default(TResult);
                }
            }

            internal IEnumerator<TElement> Enumerate<TElement>(Expression expression) =>
                Expression.Lambda<Func<IEnumerable<TElement>>>(Rewrite(expression)).Compile()().GetEnumerator();

            internal sealed class XPQueryResult<TElement> : IOrderedQueryable<TElement>
            {
                readonly XPQueryProvider _provider;
                public XPQueryResult(XPQueryProvider provider, Expression expression) { _provider = provider; Expression = expression; }
                public Type ElementType => typeof(TElement);
                public Expression Expression { get; }
                public IQueryProvider Provider => _provider;
                public IEnumerator<TElement> GetEnumerator() => _provider.Enumerate<TElement>(Expression);
                IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            }

            /// <summary>Gives the database's null semantics to member chains on the query's elements: x.A.B is
            /// the default value when x.A is null (instead of a NullReferenceException).</summary>
            sealed class NullSafe : ExpressionVisitor
            {
                static bool RootedAtParameter(Expression e)
                {
                    while (true)
                        switch (e)
                        {
                            case ParameterExpression _: return true;
                            case MemberExpression m when m.Expression != null: e = m.Expression; break;
                            case MethodCallExpression c when c.Object != null: e = c.Object; break;
                            case UnaryExpression u when u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.TypeAs: e = u.Operand; break;
                            default: return false;
                        }
                }

                static Expression Guard(Expression original, Expression inner, Expression access)
                {
                    if (original is ParameterExpression || !RootedAtParameter(original)) return access;
                    if (inner.Type.IsValueType && Nullable.GetUnderlyingType(inner.Type) == null) return access;
                    return Expression.Condition(Expression.Equal(inner, Expression.Constant(null, inner.Type)), Expression.Default(access.Type), access);
                }

                protected override Expression VisitMember(MemberExpression node)
                {
                    if (node.Expression == null) return base.VisitMember(node);
                    var inner = Visit(node.Expression);
                    return Guard(node.Expression, inner, node.Update(inner));
                }

                protected override Expression VisitMethodCall(MethodCallExpression node)
                {
                    if (node.Object == null) return base.VisitMethodCall(node);
                    var inner = Visit(node.Object);
                    return Guard(node.Object, inner, node.Update(inner, Visit(node.Arguments)));
                }
            }

            sealed class Replacer : ExpressionVisitor
            {
                readonly XPQuery<T> _root;
                public Replacer(XPQuery<T> root) { _root = root; }
                protected override Expression VisitConstant(ConstantExpression node) =>
                    node.Value is XPQuery<T> q ? Expression.Constant(q.Loaded(), typeof(IQueryable<T>)) : base.VisitConstant(node);
            }
        }
    }
}

// Stand-in for the CALRIBEX.LANVARO framework's model types (the host program, not to be had here).

#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace CALRIBEX.LANVARO.Model
{
    public interface IEntity
    {
    }

    /// <summary>
    /// Translates a call of a model method into an expression that the store can run.
    /// </summary>
    public interface IQueryMethodTranslator
    {
        Expression GetExpression(Expression targetObject, ReadOnlyCollection<Expression> arguments);
    }

    /// <summary>
    /// Translates a read of a model property into an expression that the store can run.
    /// </summary>
    public interface IQueryPropertyTranslator
    {
        Expression GetExpression(Expression targetObject);
    }

    public class ModelException : Exception
    {
        public ModelException(string message)
            : base(message)
        {
        }
    }

    public class UpdateChangeContext
    {
    }

    public abstract class EntityEventListener
    {
        internal abstract void Insert(object entity);

        internal abstract void Update(object entity, UpdateChangeContext context);
    }

    /// <summary>
    /// Listens to the inserts and updates of the entities that implement <typeparamref name="T"/>.
    /// </summary>
    public abstract class EntityEventListener<T> : EntityEventListener
    {
        protected virtual void OnInsert(T entity)
        {
        }

        protected virtual void OnUpdate(T entity, UpdateChangeContext context)
        {
        }

        internal override void Insert(object entity)
        {
            if (entity is T typed)
            {
                OnInsert(typed);
            }
        }

        internal override void Update(object entity, UpdateChangeContext context)
        {
            if (entity is T typed)
            {
                OnUpdate(typed, context);
            }
        }
    }
}

namespace CALRIBEX.LANVARO
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Gets the method that the lambda calls.
        /// </summary>
        public static MethodInfo GetMethodDefinition<T>(Expression<Func<T>> call)
        {
            return ((MethodCallExpression)call.Body).Method;
        }
    }
}

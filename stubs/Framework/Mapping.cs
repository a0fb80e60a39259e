// Stand-in for the CALRIBEX.LANVARO framework's application mapping (the host program, not to be had here).
// It keeps what a module registers where the host (the tests, the example) can read it, runs the registered
// event listeners on insert and update, and translates queries with the registered translators to run them
// over objects in memory in place of the store.

#region Using Directives

using CALRIBEX.LANVARO.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;

#endregion

namespace CALRIBEX.LANVARO.Mapping
{
    /// <summary>
    /// Keeps what a module registers during Apply: query translators, predefined types, modules,
    /// entity event listeners, title resource types and settings sections. Translate runs a visitor
    /// over a lambda. The visitor swaps each call of a registered method and each read of a
    /// registered member for that translator's expression. Any argument without a lambda parameter
    /// is compiled, run during translation and passed on as a constant, so a translator sees
    /// captured variables as values. Insert and Update pass the entity to every registered listener
    /// in registration order, and Update shares one fresh change context among them. GetTitle
    /// returns the first non-null string found in the title resource types, in registration order.
    /// </summary>
    public class ApplicationMappingConfiguration
    {
        public ApplicationMappingConfiguration()
        {
            Modules = new ModuleMapping(this);
        }

        public LinqMapping Linq { get; } = new LinqMapping();

        public ModuleMapping Modules { get; private set; }

        public ModelMapping Model { get; } = new ModelMapping();

        public SettingsMapping Settings { get; } = new SettingsMapping();
    }

    public class LinqMapping
    {
        public List<Type> PredefinedTypes { get; } = new List<Type>();

        public Dictionary<MethodInfo, IQueryMethodTranslator> MethodTranslators { get; } = new Dictionary<MethodInfo, IQueryMethodTranslator>();

        public Dictionary<MemberInfo, IQueryPropertyTranslator> PropertyTranslators { get; } = new Dictionary<MemberInfo, IQueryPropertyTranslator>();

        public void RegisterPredefinedType<T>()
        {
            PredefinedTypes.Add(typeof(T));
        }

        public void RegisterMethodTranslator<T, TTranslator>(Expression<Func<T, object>> method) where TTranslator : IQueryMethodTranslator, new()
        {
            MethodTranslators[((MethodCallExpression)((UnaryExpression)method.Body).Operand).Method] = new TTranslator();
        }

        public void RegisterPropertyTranslator<T, TTranslator>(Expression<Func<T, object>> property) where TTranslator : IQueryPropertyTranslator, new()
        {
            PropertyTranslators[((MemberExpression)((UnaryExpression)property.Body).Operand).Member] = new TTranslator();
        }

        /// <summary>
        /// Replaces each call of a registered method and each read of a registered property by its translator's expression.
        /// </summary>
        public Expression<Func<T, TResult>> Translate<T, TResult>(Expression<Func<T, TResult>> query)
        {
            return (Expression<Func<T, TResult>>)new QueryTranslator(this).Visit(query);
        }

        private class QueryTranslator : ExpressionVisitor
        {
            private readonly LinqMapping linq;

            public QueryTranslator(LinqMapping linq)
            {
                this.linq = linq;
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                if (linq.MethodTranslators.TryGetValue(node.Method, out IQueryMethodTranslator translator))
                {
                    return translator.GetExpression(Visit(node.Object), new ReadOnlyCollection<Expression>(node.Arguments.Select(Evaluate).ToList()));
                }
                return base.VisitMethodCall(node);
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                if (linq.PropertyTranslators.TryGetValue(node.Member, out IQueryPropertyTranslator translator))
                {
                    return translator.GetExpression(Visit(node.Expression));
                }
                return base.VisitMember(node);
            }

            private Expression Evaluate(Expression argument)
            {
                ParameterFinder finder = new ParameterFinder();
                finder.Visit(argument);
                if (finder.Found)
                {
                    return Visit(argument);
                }
                return Expression.Constant(Expression.Lambda(argument).Compile().DynamicInvoke(), argument.Type);
            }
        }

        private class ParameterFinder : ExpressionVisitor
        {
            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }

    public class ModuleMapping
    {
        private readonly ApplicationMappingConfiguration mapping;
        private readonly Dictionary<Type, Module.Module> modules = new Dictionary<Type, Module.Module>();

        public ModuleMapping(ApplicationMappingConfiguration mapping)
        {
            this.mapping = mapping;
        }

        public void RegisterModule<T>() where T : Module.Module, new()
        {
            T module = new T();
            modules[typeof(T)] = module;
            module.Apply(mapping);
        }

        public T ResolveModule<T>(bool create) where T : Module.Module, new()
        {
            if (!modules.TryGetValue(typeof(T), out Module.Module module) && create)
            {
                module = new T();
                modules[typeof(T)] = module;
            }
            return (T)module;
        }
    }

    public class ModelMapping
    {
        public List<EntityEventListener> EventListeners { get; } = new List<EntityEventListener>();

        public List<Type> TitleTranslations { get; } = new List<Type>();

        public void RegisterEventListener<T>() where T : EntityEventListener, new()
        {
            EventListeners.Add(new T());
        }

        public void RegisterTitleTranslation<T>()
        {
            TitleTranslations.Add(typeof(T));
        }

        /// <summary>
        /// Gets the title of a model member from the registered title translations.
        /// </summary>
        public string GetTitle(string name)
        {
            return TitleTranslations.Select(t => GetResourceManager(t).GetString(name)).FirstOrDefault(title => title != null);
        }

        public void Insert(object entity)
        {
            foreach (EntityEventListener listener in EventListeners)
            {
                listener.Insert(entity);
            }
        }

        public void Update(object entity)
        {
            UpdateChangeContext context = new UpdateChangeContext();
            foreach (EntityEventListener listener in EventListeners)
            {
                listener.Update(entity, context);
            }
        }

        internal static ResourceManager GetResourceManager(Type resources)
        {
            return (ResourceManager)resources.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }
    }

    public class SettingsMapping
    {
        private readonly Dictionary<string, Dictionary<string, object>> sections = new Dictionary<string, Dictionary<string, object>>();

        public void SetSetting(string section, string key, object value)
        {
            if (!sections.ContainsKey(section))
            {
                sections[section] = new Dictionary<string, object>();
            }
            sections[section][key] = value;
        }

        public Dictionary<string, object> GetSettings(string section)
        {
            return sections.TryGetValue(section, out Dictionary<string, object> settings) ? settings : new Dictionary<string, object>();
        }
    }
}

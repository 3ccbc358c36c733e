// Stand-in for MvvmCross's fluent bindings (MvvmCross.Binding.BindingContext):
// MvxFluentBindingDescriptionSet<TOwningTarget,TSource> and MvxFluentBindingDescription<TTarget,TSource>
// (Bind(target).For(...).To(...).WithConversion(...).WithFallback(...), then Apply()).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Binding.Bindings;
using MvvmCross.Converters;
using MvvmCross.Logging;

namespace MvvmCross.Binding.BindingContext
{
    public abstract class MvxBaseFluentBindingDescription
    {
        protected MvxBaseFluentBindingDescription(object target)
        {
            Target = target;
        }

        public object Target { get; }

        protected MvxBindingDescription Description { get; } = new MvxBindingDescription { SourcePath = string.Empty };

        /// <summary>Builds the binding, resolving a missing target name from the target type's default.</summary>
        internal IMvxUpdateableBinding CreateBinding(object dataContext)
        {
            if (Target == null)
            {
                MvxBindingServices.Log.Warn($"Binding of {Description.SourcePath} skipped: target is null");
                return null;
            }
            if (string.IsNullOrEmpty(Description.TargetName))
                Description.TargetName = MvxBindingServices.BindingNameLookup.DefaultFor(Target.GetType());
            return MvxBindingServices.Binder.BindSingle(dataContext, Target, Description);
        }

        /// <summary>
        /// "x => x.A.B" gives "A.B"; "x => x" gives ""; a method call body ("v => v.BindClick()")
        /// is evaluated on the instance and must return the name.
        /// </summary>
        protected static string GetPath(LambdaExpression expression, object instance)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            if (body is MethodCallExpression)
                return (string)expression.Compile().DynamicInvoke(instance);

            var names = new Stack<string>();
            while (body is MemberExpression member)
            {
                names.Push(member.Member.Name);
                body = member.Expression;
                while (body is UnaryExpression inner && inner.NodeType == ExpressionType.Convert) body = inner.Operand;
            }
            if (!(body is ParameterExpression))
                throw new ArgumentException($"Binding expression {expression} must be a property path from its parameter");
            return string.Join(".", names);
        }
    }

    /// <summary>
    /// Unlike MvvmCross, there is no For(string), no mode methods such as OneWay or TwoWay, and no
    /// command parameter.
    /// </summary>
    public class MvxFluentBindingDescription<TTarget, TSource> : MvxBaseFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target) : base(target) { }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            Description.TargetName = GetPath(targetPropertyPath, Target);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            Description.SourcePath = sourcePropertyPath == "." ? string.Empty : sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath)
        {
            Description.SourcePath = GetPath(sourcePropertyPath, null);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            Description.ConverterName = converterName;
            Description.Converter = null;
            Description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Description.Converter = converter;
            Description.ConverterName = null;
            Description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithFallback(object fallback)
        {
            Description.FallbackValue = fallback;
            return this;
        }
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        readonly TOwningTarget _bindingContextOwner;
        readonly List<MvxBaseFluentBindingDescription> _descriptions = new List<MvxBaseFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner)
        {
            _bindingContextOwner = bindingContextOwner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            _descriptions.Add(description);
            return description;
        }

        public void Apply() => ApplyWithClearBindingKey(null);

        public void ApplyWithClearBindingKey(object clearKey)
        {
            var context = _bindingContextOwner.EnsureBindingContext();
            foreach (var description in _descriptions)
            {
                var binding = description.CreateBinding(context.DataContext);
                if (binding != null) _bindingContextOwner.AddBinding(description.Target, binding, clearKey);
            }
            _descriptions.Clear();
        }
    }
}

/*
 * Resolves localization expressions in ASP.NET markup, either at runtime through
 * EvaluateExpression or in compiled pages through generated code that calls GetEvalData, so both
 * paths share one parsing routine. GetEvalData looks strings up through the located localization
 * component. An expression of the form format|key1,key2 has each key localized and substituted
 * into the format, while an expression without the pipe is looked up whole.
 */
using System;
using System.Web.UI.WebControls;
using System.CodeDom;
using System.Web.Compilation;
using System.Web.UI;
using System.ComponentModel;
using Spitfire.Components.Localization;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Web
{
    /// <summary>
    /// A custom expression builder to assist in localization expression parsing.
    /// </summary>
    public class LocalizationExpressionBuilder : ExpressionBuilder
    {
        public static object GetEvalData(string expression, Type target, string entry)
        {
            ILocalizationComponent localization = ComponentLocator.Get<ILocalizationComponent>();

            // A null expression yields an empty string and no lookup.
            if (expression != null)
            {
                string[] parts = expression.Split(new char[] { '|' });

                // Needs exactly one pipe; with none or with more than one, the whole expression,
                // pipes included, is looked up as a single key.
                if (parts.Length == 2)
                {
                    // Example: "Hello {0}|NameKey" looks up NameKey and formats its text into
                    // "Hello {0}"; the part before the pipe is used as written, not looked up.
                    string[] args = parts[1].Split(new char[] { ',' });

                    // Keys are not trimmed, so "A, B" looks up " B" with its leading space.
                    for (int i = 0; i < args.Length; i++)
                    {
                        var arg = args[i];
                        arg = localization.Get().GetString(arg);
                        args[i] = arg;
                    }

                    // The format's placeholders must fit the number of keys, e.g. "{0} {1}" needs
                    // two comma-separated keys.
                    return string.Format(parts[0], args);
                }
                else
                {
                    return localization.Get().GetString(expression);
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Evaluate expression data
        /// </summary>
        public override object EvaluateExpression(object target, BoundPropertyEntry entry, object parsedData, ExpressionBuilderContext context)
        {
            // Passes the expression untrimmed, while the compiled path trims it first.
            return GetEvalData(entry.Expression, target.GetType(), entry.Name);
        }

        public override CodeExpression GetCodeExpression(BoundPropertyEntry entry, object parsedData, ExpressionBuilderContext context)
        {   
            // The type of the bound property sets the cast applied to GetEvalData's result in the
            // generated code.
            Type t = entry.DeclaringType;
            PropertyDescriptor destination = TypeDescriptor.GetProperties(t)[entry.PropertyInfo.Name];

            // Arguments follow the order of GetEvalData's parameters: trimmed expression,
            // declaring type, property name.
            CodeExpression[] expressionParams = new CodeExpression[]{
                new CodePrimitiveExpression(entry.Expression.Trim()),
                new CodeTypeOfExpression(t),
                new CodePrimitiveExpression(entry.Name)
            };

            // Generates a call to the static GetEvalData on this builder's type, wrapped in a cast
            // to the property type.
            return new CodeCastExpression(destination.PropertyType,
                new CodeMethodInvokeExpression(
                    new CodeTypeReferenceExpression(this.GetType()),
                    "GetEvalData",
                    expressionParams));
        }

        /// <summary>
        /// Returning true allows EvaluateExpression to be used on pages that are not compiled.
        /// </summary>
        public override bool SupportsEvaluate
        {
            get { return true; }
        }
    }
}

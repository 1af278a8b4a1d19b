// Stand-in for the host's rule add-in (iLogic), which the add-in finds among Application.ApplicationAddIns by its class id
// and uses through Autodesk.iLogic.Interfaces.IiLogicAutomation (Namespaces.cs). Its automation adds rules to a document;
// the document keeps them (Document.Rules), saves them with its file and Describe prints them. Rules are kept, not run.
using System;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>The rule add-in's automation object.</summary>
    public class RuleAutomation : IiLogicAutomation
    {
        /// <summary>The class id the host lists the rule add-in under.</summary>
        internal const string ClassId = "{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}";

        /// <summary>A new rule of the document; a name the document's rules already have throws.</summary>
        public iLogicRule AddRule(Inventor.Document document, string ruleName, string ruleText)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (string.IsNullOrEmpty(ruleName) || document.Rules.Exists(r => r.Name == ruleName))
                throw new ArgumentException("rule '" + ruleName + "' already exists in " + document.DisplayName + " or has no name", nameof(ruleName));
            Rule rule = new Rule(ruleName, ruleText ?? string.Empty);
            document.Rules.Add(rule);
            return rule;
        }
    }

    /// <summary>A rule: its name, its text and how it runs.</summary>
    internal class Rule : iLogicRule
    {
        internal Rule(string name, string text)
        {
            Name = name;
            Text = text;
        }

        internal string Name { get; }
        internal string Text { get; }
        public bool AutomaticOnParamChange { get; set; }
        public bool SilentOperation { get; set; }
    }
}

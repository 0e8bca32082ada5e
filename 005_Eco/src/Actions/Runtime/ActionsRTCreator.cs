/*
 * Turns an action definition XML document into an ActionsRuntime. Each child of the root
 * allactions element becomes a global, context or class action, or a menu group, depending on its
 * element name, and action elements have their attributes and nested reference elements copied
 * onto the matching AbstractActionRuntime subclass. After every child has been read,
 * ActionsRuntime.FixUpAfterLoad links actions to menu groups and builds the id index, so the order
 * of elements in the XML does not matter for those links.
 */
namespace Eco.Actions.Runtime
{
	using System;
	
	using System.Xml.Linq;
	
	using Eco.Services;
	using Eco.UmlRt;
	using Eco.ObjectRepresentation;
	using Eco.ViewModel.Runtime;

	public class ActionsRTCreator
	{
		private XDocument _xdoc;
		#region Constructors
		public ActionsRTCreator(XDocument xdoc)
		{
			_xdoc = xdoc;
		}
		#endregion Constructors
		
		#region Static utility methods
		
		/// <summary>
		/// XDocument.Parse throws on malformed XML, so such errors surface here before any action
		/// is built.
		/// </summary>
		public static ActionsRTCreator LoadFromXmlString(string xml)
		{
			XDocument doc = XDocument.Parse(xml);
			return new ActionsRTCreator(doc);
		}
		#endregion Static utility methods
		
		#region Public methods
		
		
		/// <summary>
		/// Each call builds a fresh ActionsRuntime from the same document, so two calls return
		/// independent objects with equal content.
		/// </summary>
		public ActionsRuntime Iterate()
		{
			var ar = new ActionsRuntime();
			ParseXml(ar);
			return ar;
		}
		#endregion Public methods
		
		#region Protected/Internal methods
		private void ParseXml(ActionsRuntime ar)
		{
			// Element looks only at the document's root; if it is not named allactions the result
			// is empty, yet FixUpAfterLoad still runs.
			XElement userActionGroupRoot = _xdoc.Element("allactions");
			if (userActionGroupRoot != null)
			{
				foreach (XElement el in userActionGroupRoot.Elements())
				{
					AbstractActionRuntime aa = null;
					MenuGroupRuntime mg = null;
					
					// The string converts to a name without an XML namespace, so children with
					// other names, or in a namespace, are skipped.
					if (el.Name == "GlobalAction")
					{
						aa = new GlobalActionRuntime();
						ar.GlobalActions.Add(aa as GlobalActionRuntime);
					}
					else if (el.Name == "ContextAction")
					{
						aa = new ContextActionRuntime();
						ar.ContextActions.Add(aa as ContextActionRuntime);
					}
					else if (el.Name == "ClassAction")
					{
						aa = new ClassActionRuntime();
						ar.ClassActions.Add(aa as ClassActionRuntime);
					}
					else if (el.Name == "MenuGroup")
					{
						// Name, SortKey and Id are required here; a missing one makes .Value throw
						// a NullReferenceException. A repeated Id keeps the first group read.
						mg = new MenuGroupRuntime();
						mg.Name = el.Attribute("Name").Value;
						mg.SortKey = el.Attribute("SortKey").Value;
						mg.Identity = el.Attribute("Id").Value;
						if (!ar.MenuGroups.ContainsKey(mg.Identity))
							ar.MenuGroups.Add(mg.Identity, mg);
					}
					if (aa != null)
					{
						// Flags compare case-insensitively with "true", so "True" sets the flag
						// and any other text clears it; this attribute and the other unguarded
						// ones below must be present or reading .Value throws.
						aa.ShortcutKeyModifierWindows = el.Attribute("ShortcutKeyModifierWindows").Value.ToLower() == "true";
						aa.Name = el.Attribute("Name").Value;
						aa.ShortcutKey = el.Attribute("ShortcutKey").Value;
						aa.ExecuteExpression = el.Attribute("ExecuteExpression").Value;
						aa.Presentation = el.Attribute("Presentation").Value;
						aa.EnableExpression = el.Attribute("EnableExpression").Value;
						aa.DividerGroupTagSortKey = el.Attribute("DividerGroupTagSortKey").Value;
						aa.ShortcutKeyModifierControl = el.Attribute("ShortcutKeyModifierControl").Value.ToLower() == "true";
						aa.ShortcutKeyModifierAlt = el.Attribute("ShortcutKeyModifierAlt").Value.ToLower() == "true";
						aa.ShortcutKeyModifierShift = el.Attribute("ShortcutKeyModifierShift").Value.ToLower() == "true";
						aa.Id = el.Attribute("Id").Value;
						if (el.Attribute("ViewModelRootObjectExpression") != null)
							aa.ViewModelRootObjectExpression = el.Attribute("ViewModelRootObjectExpression").Value;
						aa.SubMenuGroup = el.Attribute("SubMenuGroup").Value;
						aa.DividerGroupTag = el.Attribute("DividerGroupTag").Value;
						aa.SubMenuGroupSortKey = el.Attribute("SubMenuGroupSortKey").Value;
						// ViewModelIsModal acts as a switch: when it is present,
						// ViewModelExecuteExpressionAfterModalOk and ExecuteFrameworkRuntimeAction
						// become required too.
						if (el.Attribute("ViewModelIsModal") != null) {
							aa.ViewModelIsModal = el.Attribute("ViewModelIsModal").Value.ToLower() == "true";
							aa.ViewModelExecuteExpressionAfterModalOk = el.Attribute("ViewModelExecuteExpressionAfterModalOk").Value;
							var executeFrameworkRuntimeActionEE = el.Attribute("ExecuteFrameworkRuntimeAction").Value.ToLower();
							if (executeFrameworkRuntimeActionEE == "save")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Save;
							else if (executeFrameworkRuntimeActionEE == "refresh")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Refresh;
							else if (executeFrameworkRuntimeActionEE == "undo")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Undo;
							else if (executeFrameworkRuntimeActionEE == "redo")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Redo;
							else if (executeFrameworkRuntimeActionEE == "exit")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Exit;
							else if (executeFrameworkRuntimeActionEE == "none")
								aa.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.None;
						}
						// Nested references are read from a wrapper element holding a Span, Report
						// or MenuGroup element whose idref and Name attributes name the target; if
						// either level is absent the properties stay null.
						if (el.Element("BringUpViewModel") != null
							&& el.Element("BringUpViewModel").Element("Span") != null)
						{
							aa.BringUpViewModel_Identity = el.Element("BringUpViewModel").Element("Span").Attribute("idref").Value;
							aa.BringUpViewModel_Name = el.Element("BringUpViewModel").Element("Span").Attribute("Name").Value;
						}
						if (el.Element("BringUpReport") != null
							&& el.Element("BringUpReport").Element("Report") != null)
						{
							aa.BringUpReport_Identity = el.Element("BringUpReport").Element("Report").Attribute("idref").Value;
							aa.BringUpReport_Name = el.Element("BringUpReport").Element("Report").Attribute("Name").Value;
						}
						// Only the idref is stored; the group's name and sort key are copied in
						// later by FixUpAfterLoad.
						if (el.Element("MenuGroup") != null
							&& el.Element("MenuGroup").Element("MenuGroup") != null)
						{
							aa.MenuGroup_Identity = el.Element("MenuGroup").Element("MenuGroup").Attribute("idref").Value;
						}
						
						// Class actions read ClassToPerformActionOn/Class and context actions read
						// ViewModelContext/Span; global actions have no extra reference.
						if (aa is ClassActionRuntime)
						{
							if (el.Element("ClassToPerformActionOn") != null
								&& el.Element("ClassToPerformActionOn").Element("Class") != null)
							{
								(aa as ClassActionRuntime).ClassToPerformActionOn_Identity = el.Element("ClassToPerformActionOn").Element("Class").Attribute("idref").Value;
								(aa as ClassActionRuntime).ClassToPerformActionOn_Name = el.Element("ClassToPerformActionOn").Element("Class").Attribute("Name").Value;
							}
						}
						else if (aa is ContextActionRuntime)
						{
							if (el.Element("ViewModelContext") != null
								&& el.Element("ViewModelContext").Element("Span") != null)
							{
								(aa as ContextActionRuntime).ViewModelContext_Identity = el.Element("ViewModelContext").Element("Span").Attribute("idref").Value;
								(aa as ContextActionRuntime).ViewModelContext_Name = el.Element("ViewModelContext").Element("Span").Attribute("Name").Value;
							}
						}
						aa.TaggedValues = ViewModelParseHelper.TaggedValueParse(el);
					}
				}
			}
			// Runs after the loop so menu groups declared after the actions that reference them
			// are still found.
			ar.FixUpAfterLoad();
		}
		#endregion Protected/Internal methods
	}
}

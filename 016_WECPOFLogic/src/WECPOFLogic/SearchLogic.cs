/*
 * Runs one step of a seeker search and stores its result in the view-model variable
 * "vSeekerResult". Each class flagged UsedForSeekerColumns contributes one OCL expression, formed
 * by intersecting its visible column expressions. When the variable values match the previous
 * call, successive calls walk through these expressions one per call, wrapping to the first.
 * Changed values restart at the first expression. The caller keeps _searchbatch and _oldseekvalues
 * and must pass the same pair back each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;

namespace WECPOFLogic
{
	class SearchLogic
	{
		public static void ExecuteSearch(EcoSpace ecoSpace, ViewModel viewModel, ref int _searchbatch, ref List<object> _oldseekvalues)
		{
			IOclService oclService = EcoServiceHelper.GetOclService(ecoSpace);
			IOclPsService oclPsService = EcoServiceHelper.GetOclPsService(ecoSpace);
			bool isPersistent = EcoServiceHelper.GetPersistenceService(ecoSpace).IsPersistent;

			List<List<string>> coll = new List<List<string>>();
			List<ViewModelClass> usedclasses = new List<ViewModelClass>();
			foreach (ViewModelClass vmc in viewModel.AllViewModelClasses.Values)
			{
				if (vmc.UsedForSeekerColumns)
				{
					usedclasses.Add(vmc);
				}
			}

			List<string> expressions;
			foreach (ViewModelClass vmc in usedclasses)
			{
				expressions = new List<string>();
				foreach (ViewModelColumn vmcol in vmc.Columns)
				{

					if (String.IsNullOrEmpty(vmcol.Expression))
						continue;

					// A column is visible by default; the visibility result is cast to bool, so a
					// non-bool result throws.
					bool v = true;
					if (!String.IsNullOrEmpty(vmcol.ExpressionForVisible))
						v = (bool)(oclService.Evaluate(vmcol.ExpressionForVisible, vmcol.ViewModel.GetIExternalVariableList()).AsObject);
					if (v)
					{
						expressions.Add(vmcol.Expression);
					}
				}
				// Classes without any usable column add no entry, so the index j counts only
				// contributing classes.
				if (expressions.Count > 0)
					coll.Add(expressions);
			}

			List<string> ocls = new List<string>();
			foreach (List<string> col in coll)
			{
				expressions = col;
				string exp = expressions[0];
				// For example, expressions "A", "B", "C" become
				// "A->intersection(B)->intersection(C)".
				for (int i = 1; i < expressions.Count; i++)
				{
					exp = exp + "->intersection(" + expressions[i] + ")";
				}
				ocls.Add(exp);
			}

			List<object> valuecoll = new List<object>();
			// Missing values are stored as null so that positions stay aligned with the variable
			// list for the comparison below.
			foreach (ViewModelVariable varB in viewModel.ViewModelVariables)
			{
				IElement v = viewModel.GetOclVariableValueFromName(varB.Name);
				if (v != null)
					valuecoll.Add(v.AsObject);
				else
					valuecoll.Add(null);
			}

			int j = 0;
			if (_oldseekvalues != null)
			{
				if (_oldseekvalues.Count == valuecoll.Count)
				{
					bool eq = true;
					for (int i = 0; i < _oldseekvalues.Count; i++)
					{
						if (!object.Equals(_oldseekvalues[i], valuecoll[i]))
						{
							eq = false;
							break;
						}
					}
					if (eq)
					{
						_searchbatch++;
						j = _searchbatch;
					}
				}
			}

			// For example, with 3 expressions, _searchbatch 2 and unchanged values, j becomes 3
			// and wraps to 0.
			if (j >= ocls.Count)
				j = 0;

			// Returning here skips saving the snapshot, although _searchbatch may already have
			// been incremented above.
			if (ocls.Count == 0)
				return;

			IElement res = null;
			string expression = ocls[j];
			if (isPersistent)
				res = (IElement)oclPsService.Execute(null, viewModel.GetIExternalVariableList(), expression, 100, 0);
			else
				res = oclService.Evaluate(expression, viewModel.GetIExternalVariableList());

			viewModel.SetOclVariableValueFromName("vSeekerResult", res);

			// Saving the wrapped index and this snapshot lets the next call with the same values
			// move on to the next expression.
			_searchbatch = j;
			_oldseekvalues = valuecoll;
		}
	}
}

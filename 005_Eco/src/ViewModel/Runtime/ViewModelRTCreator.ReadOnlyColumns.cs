using Eco.Handles;

namespace Eco.ViewModel.Runtime
{
  public partial class ViewModelRTCreator
  {
    /// <summary>
    /// Adds to the root handle the two columns that give a column's effective state, evaluated on
    /// the root object: "_ReadOnly" is true when the column's expression or the view model's is,
    /// "_Visible" is the column's expression, true when it has none.
    /// </summary>
    private void CreateReadOnlyHandleColumns(ViewModelColumn column)
    {
      ViewModel vm = column.ViewModel;
      string readOnly = column.ExpressionForReadOnly;
      if (string.IsNullOrEmpty(readOnly))
        readOnly = vm.ExpressionForReadOnlyEffective;
      else if (!string.IsNullOrEmpty(vm.ExpressionForReadOnly))
        readOnly = "(" + readOnly + ") or (" + vm.ExpressionForReadOnly + ")";
      AddRootHandleColumn(vm, column.NameOfReadOnlyColumnInRootHandle(), readOnly);
      AddRootHandleColumn(vm, column.NameOfVisibleColumnInRootHandle(), string.IsNullOrEmpty(column.ExpressionForVisible) ? "true" : column.ExpressionForVisible);
    }

    private static void AddRootHandleColumn(ViewModel vm, string name, string expression)
    {
      OclColumn ocol = new OclColumn();
      ocol.Name = name;
      ocol.Expression = expression;
      vm.RootHandle.Columns.Add(ocol);
    }
  }
}

// A stand-in for the model editor that hosts the documentation plug-in (002): the editor's global
// state, the open model's EcoSpace and the folder of the model file.
using ModlrExtendedModelLayer;

namespace Modlr.Logic
{
  public class GA
  {
    public static readonly GA Singleton = new GA();
    EcoModelLayerSpace_WithDiagrams m_EcoSpace;

    /// <summary>The folder of the open model file.</summary>
    public string LoadedFilePath { get; private set; }

    /// <summary>Opens an empty model whose file is in the given folder, closing the open one unsaved.</summary>
    public void NewModel(string folder)
    {
      if (m_EcoSpace != null)
      {
        m_EcoSpace.AllowDeactivateDirty = true;
        m_EcoSpace.Active = false;
      }
      m_EcoSpace = new EcoModelLayerSpace_WithDiagrams();
      m_EcoSpace.Active = true;
      LoadedFilePath = folder;
    }

    public EcoModelLayerSpace_WithDiagrams GetCurrentEcoSpace() { return m_EcoSpace; }
  }
}

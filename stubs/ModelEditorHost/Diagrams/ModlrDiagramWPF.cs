// A stand-in for the model editor that hosts the documentation plug-in (002): the WPF element that
// shows a diagram, and its renderer. This element draws nothing, so a rendered diagram is a blank image.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ModlrDiagrams;
using ModlrExtendedModelLayer;

namespace Modlr.Diagrams
{
  public class ModlrDiagramWPF : UIElement
  {
    public static RenderTargetBitmap RenderToTargetBitmap(AbstractDiagram diagram, EcoModelLayerSpace_WithDiagrams ecoSpace)
    {
      RenderTargetBitmap bitmap = new RenderTargetBitmap(800, 600, 96, 96, PixelFormats.Pbgra32);
      bitmap.Render(new ModlrDiagramWPF());
      return bitmap;
    }
  }
}

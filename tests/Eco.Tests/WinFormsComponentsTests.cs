using System;
using System.Windows.Forms;
using Xunit;

namespace Eco.Tests
{
  public class WinFormsComponentsTests
  {
    [Fact]
    public void Smoke()
    {
      int shown = 0, activated = 0;
      using (Form form = new Form())
      {
        form.Shown += delegate { shown++; };
        form.Activated += delegate { activated++; };
        form.Show();
        for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        Console.WriteLine("shown " + shown + " activated " + activated + " thread " + System.Threading.Thread.CurrentThread.GetApartmentState());
        Assert.Equal(1, shown);
      }
    }
  }
}

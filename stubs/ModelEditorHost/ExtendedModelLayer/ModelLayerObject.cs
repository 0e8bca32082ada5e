// A stand-in for the model editor that hosts the documentation plug-in (002): the plumbing that its
// model-layer classes share, each object keeping its values in the EcoSpace's content.
using System;
using System.ComponentModel;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

namespace ModlrExtendedModelLayer
{
  public abstract class ModelLayerObject : ILoopBack2
  {
    IContent m_Content;

    protected ModelLayerObject(IEcoServiceProvider serviceProvider)
    {
      serviceProvider.GetEcoService<IInternalObjectContentFactory>().CreateContent(this);
      m_Content.LoopbackValid();
    }

    protected ModelLayerObject(IContent content)
    {
      m_Content = content;
      content.AssertLoopbackUnassigned();
    }

    protected T Get<T>(int index) { return (T)m_Content.get_MemberByIndex(index); }
    protected void Set(int index, object value) { m_Content.set_MemberByIndex(index, value); }

    public object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    public void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    void ILoopBack2.SetContent(IContent content) { m_Content = content; }
    public IObjectInstance AsIObject() { return m_Content.AsIObject(); }
    IObject IObjectProvider.AsIObject() { return m_Content.AsIObject(); }

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { ((INotifyPropertyChanged)m_Content).PropertyChanged += value; }
      remove { ((INotifyPropertyChanged)m_Content).PropertyChanged -= value; }
    }
  }
}

// Stand-in for the ArcMap application interfaces (ESRI.ArcGIS.Framework and ESRI.ArcGIS.ArcMapUI)
// that the add-in compiles against; stubs/ArcMap implements them.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    public interface ICommandItem
    {
    }

    public interface IDocument
    {
    }

    public interface IDockableWindowManager
    {
    }

    public interface IStatusBar
    {
        IStepProgressor ProgressBar { get; }
        void ShowProgressBar(string Message, int min, int max, int Step, bool onePanel);
        void StepProgressBar();
        void HideProgressBar();
    }

    public interface IApplication
    {
        ICommandItem CurrentTool { get; set; }
        IDocument Document { get; }
        IStatusBar StatusBar { get; }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication
    {
    }

    public interface IMxDocument
    {
    }

    public interface IDocumentEvents_Event
    {
    }
}

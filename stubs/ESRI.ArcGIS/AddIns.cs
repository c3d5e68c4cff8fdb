// Stand-in for the ArcGIS Desktop add-in framework: the bases that ArcMap add-ins derive from, each
// with a public member through which the ArcMap stand-in (stubs/ArcMap) reaches the protected ones.
using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>Marks the class that the host creates first and hands its application hook.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
    }

    public abstract class AddInEntryPoint
    {
        protected virtual bool Initialize(object hook)
        {
            return true;
        }

        protected virtual void Shutdown()
        {
        }

        /// <summary>Called by the host when it loads the add-in.</summary>
        public bool InitializeHook(object hook)
        {
            return Initialize(hook);
        }

        /// <summary>Called by the host when it closes.</summary>
        public void ShutdownHook()
        {
            Shutdown();
        }
    }

    public abstract class Button
    {
        private bool m_bEnabled = true;

        protected bool Enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        protected virtual void OnClick()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        /// <summary>Called by the host when the toolbar button is pressed.</summary>
        public void Click()
        {
            OnClick();
        }

        /// <summary>Called by the host to refresh the toolbar button; returns whether it is enabled.</summary>
        public bool Update()
        {
            OnUpdate();
            return Enabled;
        }
    }
}

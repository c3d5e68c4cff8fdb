/*
 * Add-in entry point that keeps the first instance as a static singleton, together with a list of
 * the host hooks passed to Initialize. Later instances only add their hook to that singleton's
 * list, skipping duplicates, and report false. GetHook scans the list for the first hook of the
 * requested type, which is how ArcMap in Module.cs finds the application. Shutdown clears both the
 * instance and its list.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ConvertAISToFGDB.Internal
{
  #region Start-up object

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::ESRI.ArcGIS.Desktop.AddIns.StartupObject]
  public sealed class AddInStartupObject : AddInEntryPoint
  {
    private static AddInStartupObject _sAddInHostManager;

    private List<object> m_addinHooks;

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public AddInStartupObject()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override bool Initialize(object hook)
    {
      if (_sAddInHostManager == null)
      {
        _sAddInHostManager = this;
        m_addinHooks = new List<object>();
        m_addinHooks.Add(hook);
        return true;
      }
      else
      {
        // Add hooks to singleton
        if (!_sAddInHostManager.m_addinHooks.Contains(hook))
          _sAddInHostManager.m_addinHooks.Add(hook);
        // Only the first instance reports success; this instance's hook lives on in the
        // singleton's list instead of in its own field.
        return false;
      } 
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    protected override void Shutdown()
    {
      _sAddInHostManager = null;
      m_addinHooks = null;
    }

    #region Hook Lookup

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal static T GetHook<T>() where T : class
    {
      if (_sAddInHostManager != null)
        foreach (var obj in _sAddInHostManager.m_addinHooks)
        {
          if (obj is T)
            return obj as T;
        }
      // Gives null when no instance is initialized or when no stored hook is a T.
      return default(T);
    }

    #endregion

    public static AddInStartupObject GetThis()
    {
      return _sAddInHostManager;
    }
  }
    #endregion
  }

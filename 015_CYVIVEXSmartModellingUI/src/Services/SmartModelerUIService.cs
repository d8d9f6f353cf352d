/*
 * Static hub shared by the UI for selection state, the current document and project, output and
 * smart messages, settings navigation, context-menu building and busy indicators. Setting a
 * selection, document or project updates static fields and raises the matching static events
 * synchronously. Selection changes are also published through the IEventAggregator, which must be
 * assigned before any selection is set. Message events are instead marshalled to the UI thread,
 * with exceptions discarded. Context menus are built by reflecting over a type's ICommandHandler<>
 * interfaces and asking the command and key-gesture services from IoC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Menu;
using CYVIVEX.SmartModelling.UI.Modules.Progress;
using CYVIVEX.SmartModelling.UI.ViewModel;

using CYVIVEX.SmartModelling.UI.Events;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using CYVIVEX.WPF.Gemini.Modules.Settings.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Services
{
  public static class SmartModelerUIService
  {
    public delegate void UIServiceObjectEventHandler(object sender, UIServiceSelectionEventArgs e);

    public static event UIServiceObjectEventHandler SoftSelectionChanged;

    public static event UIServiceObjectEventHandler SelectionChanged;

    public delegate void UIServiceDocumentEventHandler(object sender, UIServiceDocumentEventArgs e);

    public static event UIServiceDocumentEventHandler SelectedDocumentChanged;

    public enum SmartMessageItemType
    {
      Error,
      Warning,
      Message,
      /// <summary>
      /// Aliases share the value of Message or Error, so they compare equal, and Enum.ToString on
      /// such a value may print any of its names.
      /// </summary>
      Information = Message,
      Info = Message,
      INFO = Message,
      OK = Message,
      ERR = Error
    }
    public delegate void UIServiceSmartMessageEventHandler(object sender, UIServiceSmartMessageEventArgs e);

    public static event UIServiceSmartMessageEventHandler SmartMessageReceived;

    public delegate void UIServiceOutputMessageEventHandler(object sender, string message);

    public static event UIServiceOutputMessageEventHandler OutputMessageReceived;

    public delegate void UIServiceProjectEventHandler(object sender, UIServiceProjectEventArgs e);

    public static event UIServiceProjectEventHandler CurrentProjectChanged;

    /// <summary>
    /// Null until first read or after null is assigned; the SelectedObjects getter then creates an
    /// empty list.
    /// </summary>
    private static List<ViewModelBase> _selectedObjects = null;

    private static IEventAggregator _eventAggregator;

    private static IDocument _selectedDocument = null;
    public static IEventAggregator EventAggregator
    {
      get { return _eventAggregator; }
      set { _eventAggregator = value; }
    }

    /// <summary>
    /// The last soft selected object.
    /// </summary>
    public static ViewModelBase SoftSelectedObject
    {
      get
      {
        // Soft and hard selection share the same state; there is no separate soft-selected field.
        return SelectedObject;
      }
      set
      {
        // Setting SelectedObject already raises SoftSelectionChanged through the SelectedObjects
        // setter, so one change here can raise it twice.
        if (value != SelectedObject)
        {
          _selectedDocument = null;
          SelectedObject = value;
          OnSoftSelectionChanged(typeof(SmartModelerUIService), _selectedObjects);
        }
      }
    }

    /// <summary>
    /// The currently selected objects.
    /// </summary>
    public static List<ViewModelBase> SelectedObjects
    {
      get { return _selectedObjects ?? (_selectedObjects = new List<ViewModelBase>()); }
      set
      {
        // Stored before the check, so a list with any unselected item is kept without raising
        // events or clearing the document.
        _selectedObjects = value;
        // An empty list passes All, so assigning an empty list raises the events just as null
        // does.
        if ((value == null) || value.All(a => a.IsSelected))
        {
          _selectedDocument = null;
          _selectedObjects = value;
          OnSelectionChanged(typeof(SmartModelerUIService), _selectedObjects);
          OnSoftSelectionChanged(typeof(SmartModelerUIService), _selectedObjects);
          PostEventMessage(new SelectionEvent(SelectionEvent.SelectionActions.SelectionChanged, _selectedObjects));
        }
      }
    }

    /// <summary>
    /// The first object of the current selection.
    /// </summary>
    public static ViewModelBase SelectedObject
    {
      // The getter never returns a null list, so this yields null only for an empty selection.
      get { return SelectedObjects?.FirstOrDefault(); }
      set
      {
        _selectedDocument = null;
        // Wraps a single object in a new list, replacing any multi-selection.
        if (value != null) SelectedObjects = new List<ViewModelBase> { value };
        else SelectedObjects = null;
      }
    }

    /// <summary>
    /// The currently selected document
    /// </summary>
    public static IDocument SelectedDocument
    {
      get { return _selectedDocument; }
      set
      {
        if (value != _selectedDocument)
        {
          // Cleared first because the SelectedObject setter also resets _selectedDocument;
          // assigning the document afterwards keeps it. This step also raises the selection events
          // with a null selection.
          SelectedObject = null;
          _selectedDocument = value;
          OnSelectedDocumentChanged(typeof(SmartModelerUIService), _selectedDocument);
        }
      }
    }

    private static IProjectViewModule _currentProject = null;
    public static IProjectViewModule CurrentProject
    {
      get { return _currentProject; }
      set
      {
        // Unlike the other setters there is no equality check, so assigning the same project again
        // raises CurrentProjectChanged again.
        _currentProject = value;
        OnCurrentProjectChanged(typeof(SmartModelerUIService), _currentProject);
      }
    }

    #region Navigation

    /// <summary>
    /// Navigate the settings dialog to open the specified page.
    /// </summary>
    public static void NavigateToSettings(Type settingsViewModel)
    {
      if (settingsViewModel != null)
      {
        // Activator needs a public parameterless constructor on the type. A type that is not an
        // ISettingsEditor leads to no navigation call, while a null type passes null category and
        // page to SettingsViewModel.NavigateTo.
        ISettingsEditor setttingsEditor = Activator.CreateInstance(settingsViewModel) as ISettingsEditor;
        if (setttingsEditor != null)
          NavigateToSettings(setttingsEditor.SettingsPagePath, setttingsEditor.SettingsPageName);
      }
      else NavigateToSettings(null, null);
    }

    /// <summary>
    /// Navigate the settings dialog to open the specified page.
    /// </summary>
    public static void NavigateToSettings(string category, string page)
    {
      SettingsViewModel.NavigateTo(category, page);
    }

    #endregion Navigation

    #region Interface Service

    /// <summary>
    /// Collects one menu entry for each ICommandHandler&lt;T&gt; the type implements, looked up by
    /// T in the command service, plus any external commands. It returns them with the entries that
    /// need a selection first.
    /// </summary>
    public static BindableCollection<ContextMenuViewModel> GetContextCommands(Type type, ISmartModelCommand[] externalCommands = null)
    {
      BindableCollection<ContextMenuViewModel> commands = new BindableCollection<ContextMenuViewModel>();
      BindableCollection<ContextMenuViewModel> objCommands = new BindableCollection<ContextMenuViewModel>();
      BindableCollection<ContextMenuViewModel> nonObjCommands = new BindableCollection<ContextMenuViewModel>();
      foreach (var interfaceType in type.GetInterfaces())
      {
        if (interfaceType.IsGenericType && (interfaceType.GetGenericTypeDefinition() == typeof(ICommandHandler<>)))
        {
          CommandDefinitionBase c = IoC.Get<ICommandService>().GetCommandDefinition(interfaceType.GetGenericArguments().First().GetTypeInfo().UnderlyingSystemType);
          ContextMenuViewModel contextMenu = GetMenuItemFromCommandDefinition(c);
          if (contextMenu.RequiresSelection) objCommands.Add(contextMenu); else nonObjCommands.Add(contextMenu);
        }
      }

      if (externalCommands != null)
      {
        foreach (CommandDefinition c in externalCommands)
        {
          ContextMenuViewModel contextMenu = GetMenuItemFromCommandDefinition(c);
          if (contextMenu.RequiresSelection) objCommands.Add(contextMenu); else nonObjCommands.Add(contextMenu);
        }
      }

      // Puts entries that need a selection in front, followed by a null entry and then the rest.
      // For example, selection entries A,B and other entry C give [null,C], then [A,null,C], then
      // [A,B,null,C]. With no selection entries, no null is added.
      if (objCommands.Count > 0)
      {
        nonObjCommands.Insert(0, null);
        for (int i = 0; i < objCommands.Count; i++) nonObjCommands.Insert(i, objCommands[i]);
      }

      return nonObjCommands;
    }

    /// <summary>
    /// Combines the command, its targetable wrapper, the primary key gesture formatted for the
    /// current thread's culture (null when there is none) and the selection requirement into one
    /// menu model.
    /// </summary>
    private static ContextMenuViewModel GetMenuItemFromCommandDefinition(CommandDefinitionBase definition)
    {
      if (definition == null) return null;
      Command command = IoC.Get<ICommandService>().GetCommand(definition);
      TargetableCommand targetableCommand = IoC.Get<ICommandService>().GetTargetableCommand(command);
      string gesture = null;
      KeyGesture primaryGesture = IoC.Get<ICommandKeyGestureService>().GetPrimaryKeyGesture(definition);
      if (primaryGesture != null) gesture = primaryGesture.GetDisplayStringForCulture(Thread.CurrentThread.CurrentCulture);
      List<Type> requiredTypes;
      bool requiresSelection = CommandRequiresSelectedObject(definition, out requiredTypes);

      ContextMenuViewModel contextMenu = new ContextMenuViewModel
      {
        Definition = definition,
        Command = command,
        TargetableCommand = targetableCommand,
        Gesture = gesture,
        RequiresSelection = requiresSelection,
        RequiredTypes = requiredTypes
      };

      return contextMenu;
    }

    /// <summary>
    /// A command needs a selection when its definition class carries
    /// SelectedObjectCommandDefinitionAttribute, inherited ones included. The required types are
    /// then the T of every ISmartModelCommand&lt;T&gt; it implements; without the attribute the
    /// list is empty.
    /// </summary>
    private static bool CommandRequiresSelectedObject(CommandDefinitionBase command, out List<Type> requestedTypes)
    {
      List<Type> types = new List<Type>();
      bool requiresSelectedObject = command.GetType().GetCustomAttributes(typeof(SelectedObjectCommandDefinitionAttribute), true)?.Length > 0;
      if (requiresSelectedObject)
      {
        foreach (var interfaceType in command.GetType().GetInterfaces())
        {
          if (interfaceType.IsGenericType && (interfaceType.GetGenericTypeDefinition() == typeof(ISmartModelCommand<>)))
          {
            Type type = interfaceType.GetGenericArguments().First().GetTypeInfo().UnderlyingSystemType;
            if (type != null) types.Add(type);
          }
        }
      }
      requestedTypes = types;

      return requiresSelectedObject;
    }

    #endregion Interface Services

    #region Event Services

    public static void PostEventMessage(object message)
    {
      // Requires EventAggregator to have been set; the field is used without a null check.
      _eventAggregator.PublishOnUIThread(message);
    }

    /// <summary>
    /// Post a message to the output window
    /// </summary>
    public static void PostSmartMessage(object sender, string message, SmartMessageItemType type, object data = null, int x = 0, int y = 0, Action callback = null)
    {
      OnSmartMessageReceived(sender, message, type, data, x, y, callback);
      // Each smart message is also echoed to the output window as one line, with message, type,
      // data, x, y and callback joined by slashes; null data and a null callback format as empty
      // text.
      OnOutputMessageReceived(sender, string.Format("---SmartMessage: {0}/{1}/{2}/{3}/{4}/{5}", message, type.ToString(), Convert.ToString(data), x.ToString(), y.ToString(), Convert.ToString(callback)));
    }

    private static void OnSmartMessageReceived(object sender, string message, SmartMessageItemType type, object data, int x, int y, Action callback)
    {
      if (SmartMessageReceived != null)
      {
        try
        {
          // Handlers run on the UI thread; any exception raised through the dispatch is caught and
          // discarded, so posting a message does not throw to the caller.
          Execute.OnUIThread((() =>
          {
            var e = new UIServiceSmartMessageEventArgs
            {
              Message = message,
              Data = data,
              Type = type,
              X = x,
              Y = y,
              Callback = callback
            };
            SmartMessageReceived(sender, e);
          }));
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Post a message to the output window
    /// </summary>
    public static void PostOutputMessage(object sender, string message)
    {
      // Null or empty text is dropped here, while PostSmartMessage always sends its formatted
      // line.
      if (!string.IsNullOrEmpty(message))
        OnOutputMessageReceived(sender, message);
    }

    private static void OnOutputMessageReceived(object sender, string message)
    {
      if (OutputMessageReceived != null)
      {
        try
        {
          Execute.OnUIThread((() =>
          {
            OutputMessageReceived(sender, message);
          }));
        }
        catch (Exception)
        {
        }
      }
    }

    #endregion Event Services

    #region Selection Services

    /// <summary>
    /// These selection, document and project raisers call handlers directly on the calling thread,
    /// with no marshalling or exception handling, unlike the message raisers.
    /// </summary>
    private static void OnSoftSelectionChanged(object sender, List<ViewModelBase> objects)
    {
      if (SoftSelectionChanged != null)
      {
        var e = new UIServiceSelectionEventArgs
        {
          CurrentSelection = objects
        };

        SoftSelectionChanged(sender, e);
      }
    }

    private static void OnSelectionChanged(object sender, List<ViewModelBase> objects)
    {
      if (SelectionChanged != null)
      {
        var e = new UIServiceSelectionEventArgs
        {
          CurrentSelection = objects
        };

        SelectionChanged(sender, e);
      }
    }

    private static void OnSelectedDocumentChanged(object sender, IDocument doc)
    {
      if (SelectedDocumentChanged != null)
      {
        var e = new UIServiceDocumentEventArgs
        {
          Document = doc
        };

        SelectedDocumentChanged(sender, e);
      }
    }

    private static void OnCurrentProjectChanged(object sender, IProjectViewModule obj)
    {
      if (CurrentProjectChanged != null)
      {
        var e = new UIServiceProjectEventArgs
        {
          Project = obj
        };

        CurrentProjectChanged(sender, e);
      }
    }

    #endregion Selection Services

    #region ProgressIndicator

    public static void PostBusyToken(Guid id, string description)
    {
      IoC.Get<IProgress>().PostBusyToken(id, description);
      // Commands are queried again after the busy state changes, so their CanExecute can reflect
      // it.
      RefreshCommands();
    }

    public static void RemoveBusyToken(Guid id)
    {
      IoC.Get<IProgress>().RemoveBusyToken(id);
      RefreshCommands();
    }

    #endregion ProgressIndicator

    /// <summary>
    /// Asks WPF on the UI thread to raise CommandManager.RequerySuggested, so bound commands
    /// re-evaluate CanExecute; any failure is swallowed.
    /// </summary>
    public static void RefreshCommands()
    {
      try
      {
        Execute.OnUIThread((() =>
        {
          CommandManager.InvalidateRequerySuggested();
        }));
      }
      catch (Exception)
      {
      }
    }
  }
}

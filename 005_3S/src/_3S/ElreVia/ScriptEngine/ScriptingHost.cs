using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Utilities;
using Newtonsoft.Json;

namespace PELTELOR.ElreVia.ScriptEngine
{
  /// <summary>
  /// Abstract base class for <see cref="ICommand"/>s that execute all scripts in the <b>ScriptDir</b> subdirectory
  /// which begin with a specific character.
  /// </summary>
  public abstract class ExecuteScriptsWithLetter : IListCommand4
  {
    /// <summary>
    /// Constructor for subclasses.
    /// </summary>
    /// <param name="letter">Character: script files whose names begin with this letter are executed by this command.</param>
    public ExecuteScriptsWithLetter(char letter)
    {
      _letter = letter;
      // The command name is the group letter itself.
      _name = _letter.ToString();
    }

    #region IBatchCommand2 Members

    /// <inheritdoc />
    public string[] BatchCommand
    {
      get { return new string[] { "script", "executewithletter" }; }
    }
    #endregion

    #region IListCommand2 Members

    /// <inheritdoc />
    public System.Guid Category
    {
      get { return ScriptCommandCategory.TypeGuid; }
    }

    /// <inheritdoc />
    public string[] CreateBatchArguments(int nIndex)
    {
      // The index refers to the list shown in the menu. A rescan between showing and choosing
      // replaces the caches, so the same index can then name a different script.
      ScriptDir.ScriptCache cache = s_scriptDir.Value[_letter];

      if (nIndex < 0 || nIndex >= cache.Count)
      {
        throw new ArgumentOutOfRangeException("nIndex");
      }

      return new string[] { cache.GetPath(nIndex) };
    }

    /// <inheritdoc />
    public string[] CreateBatchArguments(int nIndex, bool bInvokedByContextMenu)
    {
      return CreateBatchArguments(nIndex);
    }

    /// <inheritdoc />
    public void ExecuteBatch(string[] arguments)
    {
      if (arguments == null)
      {
        throw new ArgumentNullException("arguments");
      }

      if (arguments.Length < 1)
      {
        // Exactly one argument is expected: the full script path produced by CreateBatchArguments.
        throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 1);
      }

      if (arguments.Length > 1)
      {
        throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);
      }

      CommandHelper.ExecuteScript(arguments[0]);
    }
    #endregion

    #region IListCommand Members

    /// <inheritdoc />
    public int DefaultIndex
    {
      // -1 means no subcommand is preselected.
      get { return -1; }
    }
    #endregion

    #region ICommand Members

    /// <inheritdoc />
    public string Description
    {
      get { return Resources.ExecuteAScriptFileFromTheDirectoryScriptDir; }
    }

    /// <inheritdoc />
    public bool Enabled
    {
      get { return true; }
    }

    /// <inheritdoc />
    public System.Drawing.Icon LargeIcon
    {
      get { return Resources.ScriptLarge; }
    }

    /// <inheritdoc />
    public string Name
    {
      get { return _name; }
    }

    /// <inheritdoc />
    public System.Drawing.Icon SmallIcon
    {
      get { return Resources.ScriptSmall; }
    }

    /// <inheritdoc />
    public System.Drawing.Icon[] SubcommandIcons
    {
      // One null icon per subcommand. The array length must match Subcommands.
      get { return new System.Drawing.Icon[s_scriptDir.Value[_letter].Count]; }
    }

    /// <inheritdoc />
    public string[] Subcommands
    {
      get { return s_scriptDir.Value[_letter].Names; }
    }

    /// <inheritdoc />
    public string ToolTipText
    {
      get { return null; }
    }

    /// <inheritdoc />
    public bool IsVisible(bool bContextMenu)
    {
      // Hides the letter entry when no script starts with this letter.
      return s_scriptDir.Value[_letter].Count > 0;
    }

    /// <inheritdoc />
    public void AddedToUI()
    {
    }

    /// <inheritdoc />
    public void RemovedFromUI()
    {
    }
    #endregion

    // protected members

    /// <summary>The character to filter script names with.</summary>
    protected readonly char _letter;
    /// <summary>The cached <see cref="Name"/> value.</summary>
    protected string _name;

    // private members

    /// <summary>Reference to a cached <see cref="ScriptDir"/>.</summary>
    static private Lazy<ScriptDir> s_scriptDir = new Lazy<ScriptDir>();
  };

  // ===== ScriptDir =====

  /// <summary>
  /// Simple wrapper for scanning and caching filenames in the script search path.
  /// The <c>ScriptDirA</c>...<c>#</c> commands -> <see cref="ExecuteScriptsWithLetter"/> use instances of this class.
  /// </summary>
  internal class ScriptDir
  {
    // loosely tied to the corresponding constants in ScriptsConfig
    public ScriptDir()
    {
      _scriptDir1 = Path.Combine(ComponentManager.Singleton.RootFolder, "ScriptDir");
      string programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      _scriptDir2 = Path.Combine(
        programDataPath,
        ((IEngine3)APEnvironment.Engine).OEMCustomization.ProductPathComponent,
        "ScriptDir");
      Scan();
    }

    /// <summary>
    /// Find all script names and their count beginning with letter like "A" up to "Z" and  "#".
    /// May start a scan of the directory.
    /// </summary>
    /// <param name="letter">'A'..'Z', or '\0' for "#".</param>
    public ScriptCache this[char letter]
    {
      get
      {
        // Rescans at most once per second, so menus that read Count, Names and paths one after
        // another in quick succession all see the same snapshot.
        if (DateTime.Now - _lastScan > MAX_INTERVAL)
        {
          Scan();
        }

        ScriptCache cache;

        if (_caches.TryGetValue(letter, out cache))
        {
          // return script file names
          return cache;
        }

        return EMPTY_CACHE;
      }
    }

    // private members

    /// <summary>Allow rescanning after at least this period of time.</summary>
    private static readonly TimeSpan MAX_INTERVAL = TimeSpan.FromMilliseconds(1000);

    /// <summary>Value for caches with no entries.</summary>
    private static readonly ScriptCache EMPTY_CACHE = new ScriptCache();

    /// <summary>Prevents nested scan calls.</summary>
    private bool _scanning;

    // ===== ScriptDir =====

    /// <summary>Scan again the <see cref="ScriptDir"/> folders and reinitialize the caches.</summary>
    private void Scan()
    {
      // A scan triggered while one is already running returns at once and leaves the current
      // caches in place.
      if (_scanning)
      {
        return;
      }

      _scanning = true;
      // The time is taken before scanning, so the one-second window counts from the start of a
      // slow scan, not its end.
      _lastScan = DateTime.Now;
      var cacheDict = new Dictionary<char, ScriptCache>();

      // directories
      CollectScripts(_scriptDir1, cacheDict);
      // The second folder is collected after the first, so a file name that exists in both keeps
      // its plain name for the program-folder copy, and the other copy is shown with a trailing
      // "*".
      CollectScripts(_scriptDir2, cacheDict);
      // The new dictionary is swapped in whole, so readers see either the old caches or the
      // complete new ones, never a half-filled set.
      _caches = cacheDict;

      _scanning = false;
    }

    /// <summary>Add each file name after first char into respective caches.</summary>
    /// <param name="stDir">Subdirectory</param>
    /// <param name="dict">caches to be filled with file names</param>
    private void CollectScripts(string stDir, Dictionary<char, ScriptCache> dict)
    {
      // A missing or unreadable folder only loses its own scripts. Files already collected from
      // the other folder stay in the dictionary.
      try
      {
        var dirInfo = new DirectoryInfo(stDir);

        if (dirInfo.Exists)
        {
          ScriptCache cache;
          // AllDirectories includes subfolders, so scripts with the same file name in different
          // subfolders share one letter group and are told apart by the "*" suffix.
          foreach (var info in dirInfo.GetFiles("*.py", SearchOption.AllDirectories))
          {
            char ch = info.Name[0];

            // Char.IsLetter also accepts non-Latin letters. Those fail the A..Z test below and
            // fall through to the '\0' ("#") group together with digits and symbols.
            if (Char.IsLetter(ch))
            {
              if (Char.IsLower(ch))
              {
                ch = Char.ToUpper(ch);
              }

              if (ch >= 'A' && ch <= 'Z')
              {
                if (!dict.TryGetValue(ch, out cache))
                {
                  cache = new ScriptCache();
                  dict.Add(ch, cache);
                }

                cache.Add(info);
                // Skips the '\0' group so that each file lands in exactly one cache.
                continue;
              }
            }

            if (!dict.TryGetValue('\0', out cache))
            {
              cache = new ScriptCache();
              dict.Add('\0', cache);
            }

            cache.Add(info);
          }
        }
      }
      catch
      {
        // ignore all
      }
    }

    private Dictionary<char, ScriptCache> _caches;
    private readonly string _scriptDir1;
    private readonly string _scriptDir2;
    private DateTime _lastScan = DateTime.MinValue;

    // ===== ScriptCache =====

    /// <summary>Holds paths of scripts found in ScriptDir directories.</summary>
    public class ScriptCache
    {
      /// <summary>Collections always have same length.</summary>
      public int Count
      {
        get { return _names.Count; }
      }

      /// <summary>Names as displayed in the editor commands.</summary>
      public string[] Names
      {
        get { return _names.ToArray(); }
      }

      /// <summary>return path</summary>
      public string GetPath(int nIndex)
      {
        return _paths[nIndex];
      }

      /// <summary><b>FileInfo</b> for the script and the name as displayed in the editor command.</summary>
      public void Add(FileInfo info)
      {
        string stName = info.Name;

        // Keeps names unique within a group. For example three "a.py" files show as "a.py",
        // "a.py*" and "a.py**", and the paths stay at the same index.
        while (_names.Contains(stName))
        {
          stName += "*";
        }

        // Names and paths are always added in pairs, so an index into Names is also valid for
        // GetPath.
        _names.Add(stName);
        _paths.Add(info.FullName);
      }

      #region private members

      /// <summary>List of names as displayed in the editor command.</summary>
      private List<string> _names = new List<string>();
      /// <summary>List of paths for each name.</summary>
      private List<string> _paths = new List<string>();
      #endregion
    }
    // -- ScriptCache --
  }
  // == ScriptDir ==

  /// <summary>Abstract <see cref="IStandardCommand"/> base class for all <c>Script#</c> commands.</summary>
  internal abstract class AbstractExecuteScript : IStandardCommand
  {
    /// <summary>Constructor.</summary>
    /// <param name="index"></param>
    public AbstractExecuteScript(int index)
    {
      _index = index;
      _batchCommand = new string[] { "script", "execute" + index };

      // Note: configuration uses zero based index
      List<ScriptCommand> commands = ScriptsConfig.Singleton.Commands;

      // Index 0..15 comes from the program-folder configuration and 16..31 from the common
      // application data one. Any other index, or an empty slot, yields an unavailable, disabled
      // and hidden command.
      if (commands != null && index < commands.Count)
      {
        _scriptCommand = commands[index];
      }
      else
      {
        _scriptCommand = null;
      }
    }

    #region IBatchCommand2 Members

    /// <inheritdoc />
    public string[] BatchCommand
    {
      get { return _batchCommand; }
    }
    #endregion

    #region IListCommand2 Members

    /// <inheritdoc />
    public System.Guid Category
    {
      get { return ScriptCommandCategory.TypeGuid; }
    }
    #endregion

    #region ICommand Members

    /// <inheritdoc />
    public string Description
    {
      get
      {
        if (_scriptCommand == null)
        {
          return "";
        }

        return _scriptCommand.Description;
      }
    }

    /// <inheritdoc />
    public bool Enabled
    {
      get { return _scriptCommand != null; }
    }

    /// <inheritdoc />
    public virtual System.Drawing.Icon LargeIcon
    {
      get
      {
        // same for context and large toolbar
        return SmallIcon;
      }
    }

    /// <inheritdoc />
    public string Name
    {
      get
      {
        if (_scriptCommand == null)
        {
          // For example, index 3 shows "Script3 (unavailable)".
          return string.Concat("Script", _index, " (unavailable)");
        }

        return _scriptCommand.Name;
      }
    }

    /// <inheritdoc />
    public System.Drawing.Icon SmallIcon
    {
      get
      {
        if (_icon == null)
        {
          // default icon
          _icon = Resources.ScriptSmall;

          if (_scriptCommand != null && _scriptCommand.Icon != null)
          {
            try
            {
              // The icon path is relative to the folder of the configuration that defined the
              // command. If loading fails, the default icon stays, and because _icon is cached,
              // loading is not retried.
              _icon = new System.Drawing.Icon(Path.Combine(ScriptsConfig.BasePath(_index), _scriptCommand.Icon));
            }
            catch (Exception)
            {
              // error handled at runtime
            }
          }
        }

        return _icon;
      }
    }

    /// <inheritdoc />
    public string ToolTipText
    {
      get { return Name; }
    }

    /// <inheritdoc />
    public void AddedToUI()
    { }
    #endregion

    #region IBatchCommand2 Members

    /// <inheritdoc />
    public string[] CreateBatchArguments()
    {
      return new string[0];
    }

    /// <inheritdoc />
    public void ExecuteBatch(string[] arguments)
    {
      if (arguments == null)
      {
        throw new ArgumentNullException("arguments");
      }

      if (arguments.Length != 0)
      {
        throw new BatchTooManyArgumentsException(_batchCommand, arguments.Length, 0);
      }

      // Configured commands can only run with the main window present. Batch runs without a UI are
      // rejected.
      if (APEnvironment.FrameForm == null)
      {
        throw new BatchInteractiveException(_batchCommand);
      }

      if (_scriptCommand != null)
      {
        string stPath = ScriptPath;
        if (stPath == null)
        {
          throw new InvalidOperationException(string.Format("Script path not configured for '{0}' command", _scriptCommand.Name));
        }

        APEnvironment.ScriptEngine.Execute(stPath);
      }
    }
    #endregion

    #region ICommand Members

    /// <inheritdoc />
    public bool IsVisible(bool bContextMenu)
    {
      // Configured script commands never appear in context menus.
      if (bContextMenu)
      {
        return false;
      }

      return _scriptCommand != null;
    }

    /// <inheritdoc />
    public void RemovedFromUI()
    { }
    #endregion

    /// <summary>Compute path for the <b>py</b> script attached to the command.</summary>
    public string ScriptPath
    {
      get
      {
        if (_scriptCommand != null && _scriptCommand.Path != null)
        {
          // Resolved against the same base folder as the icon, chosen by whether the index is
          // below CMD_IDX.
          return Path.Combine(ScriptsConfig.BasePath(_index), _scriptCommand.Path);
        }

        return null;
      }
    }

    /// <summary>index of the configured script command</summary>
    private int _index;
    /// <summary>The cached <see cref="SmallIcon"/> object.</summary>
    protected System.Drawing.Icon _icon;
    private string[] _batchCommand;

    /// <summary>holds loaded configuration</summary>
    protected ScriptCommand _scriptCommand;
  }
  // == ScriptCommand ==

  // ===== ScriptsConfig.cs =====

  /// <summary>
  /// Functionality for 'Scripts' toolbar items.
  /// Reads the configuration of the script commands from the configuration files.
  /// If a configuration file does not exist or is malformed, its commands stay unavailable.
  /// There are 16 configurable script commands per configuration file.
  /// </summary>
  /// <seealso cref="ScriptCommand"/>
  internal class ScriptsConfig
  {
    /// <summary>
    /// constructor
    /// mappings for command toolbar are read here
    /// </summary>
    private ScriptsConfig()
    {
      // configuration file in the program folder
      ScriptCommand[] toolbarCommands = ReadConfiguration(Path.Combine(BasePath(0), CONFIGURATION_FILE));

      // configuration file in the common application data folder
      ScriptCommand[] scriptCommands = ReadConfiguration(
        Path.Combine(BasePath(CMD_IDX), CONFIGURATION_FILE));

      _commands = new List<ScriptCommand>();
      // The program-folder entries must come first, so that list position equals the index that
      // BasePath uses to pick the folder.
      _commands.AddRange(toolbarCommands);
      _commands.AddRange(scriptCommands);
    }

    private ScriptCommand[] ReadConfiguration(string stConfigFilePath)
    {
      var r = new List<ScriptCommand>();

      if (AuthFile.Exists(stConfigFilePath))
      {
        string stJson = AuthFile.ReadAllText(stConfigFilePath, System.Text.Encoding.UTF8);

        try
        {
          // A file containing JSON null gives an empty list rather than null. Malformed JSON is
          // reported and also leaves an empty list.
          r = JsonConvert.DeserializeObject<List<ScriptCommand>>(stJson) ?? new List<ScriptCommand>();
        }
        catch (Exception ex)
        {
          APEnvironment.MessageService.Error(
            "Error while reading configuration file " + stConfigFilePath + Environment.NewLine + ex.Message,
            "ScriptCommandConfigFileError");
        }
      }

      // Always exactly 16 slots. For example, 3 configured entries get 13 null slots appended, and
      // with 20 entries only the first 16 are kept.
      if (r.Count < 16)
      {
        r.AddRange(new ScriptCommand[16 - r.Count]);
      }

      return r.GetRange(0, 16).ToArray();
    }

    /// <summary>returns singleton of that class</summary>
    public static ScriptsConfig Singleton
    {
      get
      {
        // The configuration is read once, on first access. Later edits to config.json are not
        // picked up while the program runs.
        if (s_commandMapping == null)
        {
          s_commandMapping = new ScriptsConfig();
        }

        return s_commandMapping;
      }
    }

    public List<ScriptCommand> Commands
    {
      get { return _commands; }
    }

    /// <summary>static helper function (avoid duplicate Environment.SpecialFolder.CommonApplicationData)</summary>
    public static string BasePath(int nIndex)
    {
      // program folder for the first commands
      if (nIndex < CMD_IDX)
      {
        return Path.Combine(
          ComponentManager.Singleton.RootFolder,
          CONFIGURATION_DIR);
      }

      // or CommonAppdata
      string stProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      return Path.Combine(
        stProgramData,
        ((IEngine3)APEnvironment.Engine).OEMCustomization.ProductPathComponent,
        CONFIGURATION_DIR);
    }

    /// <summary>singleton field</summary>
    private static ScriptsConfig s_commandMapping = null;
    /// <summary>name of mapping configuration file</summary>
    private static string CONFIGURATION_FILE = "config.json";  /* 16 command configurations */
    /// <summary>directory where the configuration file and the scripts are located</summary>
    private static string CONFIGURATION_DIR = "Script Commands";

    /// <summary>
    /// Constant holder. Index of the first of the 16 script commands configured
    /// in the common application data folder.
    /// </summary>
    public static readonly int CMD_IDX = 16;
    private List<ScriptCommand> _commands;

    /// <summary>list of script commands</summary>
    private LList<ScriptCommand> _scriptCommands = new LList<ScriptCommand>();
  }

  // == ScriptCommand ==

  // ===== ScriptCommand.cs =====

  /// <summary>Data contract as read from JSON configuration file.</summary>
  [DataContract]
  internal class ScriptCommand
  {
    /// <summary>constructor</summary>
    public ScriptCommand(string name, string desc, string icon, string path, List<string> parameters)
    {
      Name = name;
      Description = desc;
      Icon = icon;
      Path = path;
      Params = parameters;
    }

    /// <summary>
    /// Newtonsoft.Json honors DataMember names, so the JSON key is "Desc" while the property is
    /// called Description.
    /// </summary>
    [DataMember(Name = "Name", Order = 0)]
    public string Name { get; set; }

    [DataMember(Name = "Desc", Order = 1)]
    public string Description { get; set; }

    [DataMember(Name = "Icon", Order = 2)]
    public string Icon { get; set; }

    [DataMember(Name = "Path", Order = 3)]
    public string Path { get; set; }

    [DataMember(Name = "Params", Order = 4)]
    public List<string> Params { get; set; }

    // == JSON configuration ==

    /// <summary>Do not serialize unused empty array.</summary>
    public bool ShouldSerializeParams()
    {
      return Params != null && Params.Count > 0;
    }
  }

  // == ScriptCommand ==

  #region ScriptMessage

  /// <summary>Category IMessageCategory for ScriptEngine messages.</summary>
  [TypeGuid("{194B48A9-AB51-43ae-B9A9-51D3EDAADDF3}")]
  public class ScriptMessageCategory : IMessageCategory2
  {
    /// <summary>Guid for category.</summary>
    public static readonly Guid GUID = new Guid("{194B48A9-AB51-43ae-B9A9-51D3EDAADDF3}");
    /// <summary>Singleton of ScriptMessageCategory.</summary>
    public static readonly IMessageCategory SINGLETON = new ScriptMessageCategory();

    /// <inheritdoc />
    public System.Drawing.Icon Icon
    {
      get { return Resources.ScriptMessageCategory; }
    }

    /// <inheritdoc />
    public string Text
    {
      get { return Resources.ScriptMessageCategory_Name; }
    }

    /// <inheritdoc />
    public bool DeleteOnPrimaryProjectSwitch
    {
      // Script messages are kept when the primary project changes.
      get { return false; }
    }
  }

  /// <summary>Messages generated by the ScriptEngine, implements IMessage.</summary>
  /// <remarks>Unlike most other messages, these are created through their constructor.</remarks>
  public class ScriptMessage : IMessage
  {
    /// <summary>
    /// Constructs an ScriptMessage.
    /// </summary>
    /// <param name="sev">Severity of the message - one of Severity.Info, Severity.Warning or Severity.Error</param>
    /// <param name="stText">Text</param>
    public ScriptMessage(Severity sev, string stText) :
      this(sev, stText, -1, Guid.Empty, -1, 0)
    {
    }

    /// <summary>
    /// Constructs an ScriptMessage.
    /// </summary>
    /// <param name="sev">Severity of the message - one of Severity.Info, Severity.Warning or Severity.Error</param>
    /// <param name="stText">Text</param>
    /// <param name="iProject">the project this message belongs to</param>
    /// <param name="objectGuid">The guid of the object this message belongs to</param>
    /// <param name="lPosition">Position within the text of the object this message belongs to</param>
    /// <param name="sLength">Length of this message</param>
    public ScriptMessage(Severity sev, string stText, int iProject, Guid objectGuid, long lPosition, short sLength)
    {
      _severity = sev;
      _text = stText;
      _project = iProject;
      _guid = objectGuid;
      _position = lPosition;
      _length = sLength;
    }

    /// <inheritdoc />
    public short Length
    {
      get { return _length; }
    }

    /// <inheritdoc />
    public long Position
    {
      get
      {
        long lLine;
        short sOffset;
        // _position packs a line number and an offset. Position and PositionOffset each unpack one
        // of them.
        PositionHelper.SplitPosition(_position, out lLine, out sOffset);
        return lLine;
      }
    }

    /// <inheritdoc />
    public Severity Severity
    {
      get { return _severity; }
    }

    /// <inheritdoc />
    public System.Guid ObjectGuid
    {
      get { return _guid; }
    }

    /// <inheritdoc />
    public short PositionOffset
    {
      get
      {
        long lLine;
        short sOffset;
        PositionHelper.SplitPosition(_position, out lLine, out sOffset);
        return sOffset;
      }
    }

    /// <inheritdoc />
    public string Text
    {
      get { return _text; }
    }

    /// <inheritdoc />
    public int ProjectHandle
    {
      get { return _project; }
    }

    private readonly Severity _severity;
    private readonly string _text;
    private readonly int _project;
    private readonly Guid _guid;
    private readonly long _position;
    private readonly short _length;
  }

  /// <summary>Messages generated by the ScriptEngine with custom text color, implements IMessage and IMessage2.</summary>
  /// <remarks>Unlike most other messages, these are created through their constructor.</remarks>
  public class ScriptColorMessage : ScriptMessage, IMessage2
  {
    /// <summary>
    /// Constructs an ScriptColorMessage.
    /// </summary>
    /// <param name="sev">Severity of the message - one of Severity.Info, Severity.Warning or Severity.Error</param>
    /// <param name="stText">Text</param>
    /// <param name="color">color of text</param>
    public ScriptColorMessage(Severity sev, string stText, System.Drawing.Color color) :
      base(sev, stText)
    {
      _color = color;;
    }

    /// <inheritdoc />
    public System.Drawing.Color FontColor
    {
      get { return _color; }
    }

    /// <summary>Font color of the message text.</summary>
    private readonly System.Drawing.Color _color;
  }

  #endregion

  /// <summary>Driver to clean the category of the <see cref="ScriptMessage"/>s.</summary>
  [TypeGuid("{C80819CD-23F6-4629-BEA8-DD272CAC1940}")]
  public class ClearMessageCategoryOnScriptStart : IScriptDriver
  {
    private static int s_iNestingCount;

    #region IScriptDriver Members

    /// <inheritdoc />
    public void OnDriverLoad(IScriptExecutor executor)
    {
      var exec = executor as IScriptExecutor2;
      if (exec != null)
      {
        exec.Compiling += OnExecuting;
        exec.Compiled += OnExecuted;
      }
    }
    #endregion

    #region private members

    /// <summary />
    private void OnExecuted(object sender, ScriptCompilationEventArgs eventArgs)
    {
      // Must pair with every Compiling event, or the count never returns to zero and the category
      // is never cleared again.
      Interlocked.Decrement(ref s_iNestingCount);
    }

    /// <summary />
    private void OnExecuting(object sender, ScriptCompilationEventArgs eventArgs)
    {
      // Only the outermost compilation clears the category. Scripts compiled while another is in
      // progress keep the messages already reported.
      if (Interlocked.Increment(ref s_iNestingCount) == 1)
      {
        // Clears only when this executor reports into the script message category, not into some
        // other category.
        if (eventArgs.Executor.ScriptMessageCategory is ScriptMessageCategory)
        {
          APEnvironment.MessageStorage.ClearMessages(ScriptMessageCategory.SINGLETON);
        }
      }
    }
    #endregion

    /// <summary>standard constructor.</summary>
    public ClearMessageCategoryOnScriptStart()
    {
    }
  }

  /// <summary />
  internal static class CommandHelper
  {
    /// <summary>
    /// helper for ScriptExecute and ScriptDir commands
    /// </summary>
    /// <param name="stFilePath">Path to the script</param>
    public static void ExecuteScript(string stFilePath)
    {
      try
      {
        // Disposing the executor ends the run even when compiling or executing throws.
        using (var exec = (IScriptExecutor4)APEnvironment.ScriptEngine.CreateScriptExecutor(null))
        {
          // Drivers are loaded before compiling so that the clearing driver's Compiling handler is
          // attached in time.
          exec.LoadDrivers();
          exec.TraceActive = APEnvironment.ScriptEngine.TracingEnabledByDefault;
          // Slot 0 holds the script path, in the way the first command-line argument names the
          // program.
          exec.ScriptArguments[0] = stFilePath;
          var script = exec.CompileFile(stFilePath, HandleNotifications);
          exec.Execute(script, null);
        }
      }
      catch (SyntaxErrorException ex)
      {
        string stMessage = string.Format(
          Resources.ScriptCommandSyntaxErrorMessage,
          stFilePath,
          ex.Message,
          ex.Line,
          ex.Column);

        // A formatted traceback, when the engine attached one, is appended below the line and
        // column details.
        if (ex.Data.Contains("_3S.ElreVia.ScriptEngine.Formatted"))
        {
          stMessage += Environment.NewLine + ex.Data["_3S.ElreVia.ScriptEngine.Formatted"];
        }

        APEnvironment.MessageService.Error(stMessage, "ScriptCommandSyntaxError", stFilePath, ex);
      }
      catch (Exception ex)
      {
        string stMessage = "";

        if (ex.Data.Contains("_3S.ElreVia.ScriptEngine.Formatted"))
        {
          object o = ex.Data["_3S.ElreVia.ScriptEngine.Formatted"];
          if (o != null)
          {
            stMessage += o;
          }
        }

        // Without formatted text the plain type and message are reported. Otherwise a short
        // message is shown, and the full text is reported through the details callback.
        if (String.IsNullOrWhiteSpace(stMessage))
        {
          stMessage = string.Format(Resources.ScriptCommandExceptionMessage, stFilePath, ex.GetType().FullName, ex.Message);
          APEnvironment.MessageService.Error(stMessage, "ScriptCommandException", stFilePath, ex);
        }
        else
        {
          if (APEnvironment.FrameForm == null)
          {
            // Without a main window the formatted text also goes to standard error, so it is not
            // lost in batch runs.
            Console.Error.WriteLine(stMessage);
          }

          EventHandler callback = (a, b) => APEnvironment.MessageService.Error(stMessage, "ScriptCommandException", stFilePath, ex);

          APEnvironment.MessageService.ErrorWithDetails(ex.Message, callback, System.EventArgs.Empty, "ScriptCommandException", stFilePath, ex);
        }
      }
    }

    /// <summary />
    private static void HandleNotifications(object sender, ScriptNotificationEventArgs args)
    {
      string stMessage;

      // Line and column are shown only when both are known (positive). Otherwise only the script
      // path is named.
      if (args.StartLine > 0 && args.StartColumn > 0)
      {
        stMessage = string.Format(Resources._0InScript1Line2Column3, args.Message, args.Path, args.StartLine, args.StartColumn);
      }
      else
      {
        stMessage = string.Format(Resources._0InScript1, args.Message, args.Path);
      }

      // Goes through the executor, so the message lands in that executor's script message
      // category.
      args.Executor.AddScriptMessage(args.Severity, stMessage);
    }
  }
}

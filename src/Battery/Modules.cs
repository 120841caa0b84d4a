using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// The downloadable content modules (stimulus sets) a stage may need. The modules list offers
/// every type from CoordinateResponse_EN up to MAX.
/// </summary>
public enum ModuleType
{
    CoordinateResponse_EN,
    CoordinateResponse_SP,
    CoordinateResponse_GK,
    DichoticSentences_EN,
    DichoticSentences_SP,
    Digits_EN,
    Digits_SP,
    AVDAT_EN,
    AVDAT_SP,
    AudioAssessment,
    Narratives,
    BKB,
    BUC,
    LR,
    LetterNumber,
    ER40,
    KnowledgeBuilder,
    MatchToSample,
    Chegss,
    CoreEVT,
    ACT,
    MAX
}

/// <summary>
/// A module a library offers: its display name and type.
/// </summary>
public class ModuleInfo
{
    public string Name { get; }
    public ModuleType Type { get; }

    public ModuleInfo(string name, ModuleType type)
    {
        Name = name;
        Type = type;
    }
}

/// <summary>
/// A set of modules and the files each needs.
/// </summary>
public interface IModuleLibrary
{
    ModuleInfo[] AvailableModules { get; }

    List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType);

    /// <summary>
    /// Moves module files kept under an older layout into their archives' folders; a library
    /// with nothing to move keeps this default.
    /// </summary>
    void PerformMigration() { }

    /// <summary>
    /// When the archive's folder doesn't exist yet but the module's files lie in the old folder
    /// (the data folder's path named by oldPathParts), that folder is moved to the archive's.
    /// </summary>
    static void PerformSingleMigration(Downloadable.IDownloadable downloadable, params string[] oldPathParts)
    {
        if (!(downloadable is Downloadable.DownloadableArchive archive) || string.IsNullOrWhiteSpace(archive.URL)) return;
        string oldPath = System.IO.Path.Combine(RALNOFEN.IO.DataManagement.RootDirectory, System.IO.Path.Combine(oldPathParts));
        string newPath = archive.ExtractPath;
        if (!System.IO.Directory.Exists(oldPath) || System.IO.Directory.Exists(newPath)) return;
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(newPath));
        System.IO.Directory.Move(oldPath, newPath);
    }
}

/// <summary>
/// Finds the module libraries (each class implementing IModuleLibrary, through its static
/// Instance) and answers which files a module needs.
/// </summary>
public class ModulesInitializer
{
    private static ModulesInitializer instance;
    public static ModulesInitializer Instance => instance ??= new ModulesInitializer();

    private List<IModuleLibrary> libraries;

    public IEnumerable<IModuleLibrary> GetAllModuleLibraries()
    {
        if (libraries == null)
        {
            libraries = new List<IModuleLibrary>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }

                foreach (Type type in types.Where(x => !x.IsAbstract && typeof(IModuleLibrary).IsAssignableFrom(x)).OrderBy(x => x.FullName))
                {
                    var library = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as IModuleLibrary;
                    if (library != null) libraries.Add(library);
                }
            }
        }
        return libraries;
    }

    /// <summary>
    /// The files of the module; empty when no library offers it.
    /// </summary>
    public List<Downloadable.IDownloadable> GetModuleDownloadables(ModuleType moduleType)
    {
        IModuleLibrary library = GetAllModuleLibraries().FirstOrDefault(x => x.AvailableModules.Any(m => m.Type == moduleType));
        return library?.GetDownloadables(moduleType) ?? new List<Downloadable.IDownloadable>();
    }
}

/// <summary>
/// Whether the program's start-up work (loading batteries and assessments) is done.
/// </summary>
public static class SystemInitializer
{
    public static bool InitializationComplete { get; set; }
}

namespace Downloadable
{
    /// <summary>
    /// A file (or archive) a stage or module needs, fetched from its URL into the cache.
    /// </summary>
    public interface IDownloadable
    {
        string DownloadURL { get; }
    }
}

using System.IO;
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli
{
    /// <summary>
    /// The sentence file of an MNRead stage. FilePath is a rooted FileName as it is, else that file
    /// in the data folder's TaskJsons/MNRead; when it is not there yet and a file of that name
    /// ships in Resources/MNRead, the shipped text is written there first, so a study can edit
    /// its copy.
    /// </summary>
    [PropertyChoiceTitle("MNRead Sentence File", "MNReadTaskData")]
    [StringFieldDisplay("FileName", "File Name", initialValue: "sentences.txt")]
    public class MNReadTaskData : CommonPropertyGroup
    {
        private const string DataDirectory = "TaskJsons/MNRead";

        [DisplayInputField("FileName")]
        public string FileName { get; set; }

        public string FilePath
        {
            get
            {
                if (Path.IsPathRooted(FileName)) return FileName;
                string path = DataManagement.PathForDataFile(DataDirectory, FileName);
                if (!File.Exists(path))
                {
                    var shipped = Resources.Load<TextAsset>("MNRead/" + Path.GetFileNameWithoutExtension(FileName));
                    if (shipped != null) File.WriteAllText(path, shipped.text);
                }
                return path;
            }
        }
    }
}

using UnityEngine;

using KBGeneralTask.DataSource;
using Stimuli.KnowledgeBuilder;
using TaskPattern;

namespace KnowledgeBuilder
{
    public class KBImageRecord : ITaskDataSourceRecord
    {
        public string imageName;
        public Sprite sprite;
    }

    /// <summary>
    /// A question's picture by its picture number, from the downloaded picture archive; null when
    /// the number is not one or its picture is missing.
    /// </summary>
    public class KBImagesDataSource : ITaskDataSource
    {
        public KBImageRecord Image(string imageName)
        {
            // The parser keeps a string picture number as JSON text, quotes included.
            if (imageName == null || !int.TryParse(imageName.Trim('"'), out int index)) return null;
            string filePath = KnowledgeBuilderLibrary.Instance.FilePathAtIndex(index);
            if (filePath == null) return null;
            return new KBImageRecord { imageName = imageName, sprite = KnowledgeBuilderLibrary.Instance.LoadSprite(filePath) };
        }
    }
}

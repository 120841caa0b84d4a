/*
 * Scene component exposing the status label the loader view writes errors to.
 */
using KBGeneralTask.DataSource;
using UnityEngine;
using TMPro;

namespace KnowledgeBuilder
{
    public class KBDataLoaderViewElements : MonoBehaviour
    {
        public TMP_Text lblStatus;

    }
}

/*
 * Holds a fixed, in-memory table of cached header values (Last-Modified, ETag, Content-Length),
 * keyed by the full source URL of each module archive, and answers lookups against it. The table
 * is built once from literal data and is only read, through TryGetMetadata, which either hands
 * back the stored CacheMetadata for an exact URL match or reports a miss. The stored fields are
 * the same three that HttpHeaderUtility.HeaderData carries and that IsRemoteFileChanged compares
 * (ETag first, then Last-Modified, then a non-zero Content-Length).
 */
using System.Collections.Generic;

namespace Core.DownloadManager
{
    /// <summary>
    /// Internal and without instance state, so every caller inside the assembly sees the same table
    /// through the static members.
    /// </summary>
    internal class LegacyDownloadMetadata
    {
        /// <summary>
        /// Each key repeats its entry's SourceUrl string exactly, so a lookup that hits returns
        /// metadata whose SourceUrl equals the path passed in. The dictionary uses the default
        /// string comparer, which is ordinal and case-sensitive, and the shown code does no
        /// trimming or normalizing. A lookup for ACT.zip therefore misses if the caller spells it
        /// act.zip, uses another scheme, or adds a trailing slash or query string. `readonly` only
        /// stops the field from being reassigned. The dictionary itself could still be changed, but
        /// nothing shown adds or removes entries after the static initializer runs. Each ETag value
        /// keeps its surrounding double quotes as part of the string. The ETag comparison in
        /// IsRemoteFileChanged is a plain ordinal, case-insensitive equality test. A remote ETag
        /// without quotes would therefore count as Changed against these entries. Two entries share
        /// an identical ETag and length. Lookups are by URL, so each entry is still read
        /// independently.
        /// </summary>
        private static readonly Dictionary<string, CacheMetadata> _legacyMetadata = new()
        {
            ["https://module-files.example/PART/Modules/ACT.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/ACT.zip",
                LastModified = "Mon, 06 May 2024 16:15:55 GMT",
                ETag = "\"fb5a8e80915c6968ec7bd49b26145408\"",
                ContentLength = 16868805
            },
            ["https://module-files.example/PART/Modules/AVDAT.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/AVDAT.zip",
                LastModified = "Thu, 08 Jul 2021 19:30:35 GMT",
                ETag = "\"6a70b4be2c66e71c24962d72d60756fa\"",
                ContentLength = 329018
            },
            ["https://module-files.example/PART/Modules/AVDAT_SP.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/AVDAT_SP.zip",
                LastModified = "Wed, 27 Apr 2022 19:15:18 GMT",
                ETag = "\"5c11b74746d8cf4355cea65f21562b40\"",
                ContentLength = 326510
            },
            ["https://module-files.example/PART/Modules/BKB.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/BKB.zip",
                LastModified = "Mon, 10 Feb 2025 18:25:47 GMT",
                ETag = "\"efa061624781028d782123edf403e87d-21\"",
                ContentLength = 345276095
            },
            ["https://module-files.example/PART/Modules/DSI.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/DSI.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:25 GMT",
                ETag = "\"decc468a24712706fc6a43a4d7334aa1\"",
                ContentLength = 978444
            },
            ["https://module-files.example/PART/Modules/DSI_SP.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/DSI_SP.zip",
                LastModified = "Wed, 27 Apr 2022 17:07:14 GMT",
                ETag = "\"d3ff80d73d6b1cfb5c2d464e300e846a\"",
                ContentLength = 1508596
            },
            ["https://module-files.example/PART/Modules/Digits.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Digits.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:26 GMT",
                ETag = "\"6eae5df9d8aa99c766cddfe17d5bb8f2\"",
                ContentLength = 316868
            },
            ["https://module-files.example/PART/Modules/Digits_SP.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Digits_SP.zip",
                LastModified = "Wed, 03 Aug 2022 18:33:04 GMT",
                ETag = "\"5c11b74746d8cf4355cea65f21562b40\"",
                ContentLength = 326510
            },
            ["https://module-files.example/PART/Modules/ER40Stimuli.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/ER40Stimuli.zip",
                LastModified = "Fri, 27 May 2022 21:26:21 GMT",
                ETag = "\"a04261ed0d78ed2b14ad33427aaca38b-2\"",
                ContentLength = 28751551
            },
            ["https://module-files.example/PART/Modules/LeftRight.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/LeftRight.zip",
                LastModified = "Tue, 12 Nov 2024 13:52:13 GMT",
                ETag = "\"f8375edab34010b6dd9676c3fa8467dd-2\"",
                ContentLength = 32500468
            },
            ["https://module-files.example/PART/Modules/LetterNumberAudio.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/LetterNumberAudio.zip",
                LastModified = "Wed, 04 May 2022 20:29:12 GMT",
                ETag = "\"905bf2b37ed6d6b441832e7673c79bd5\"",
                ContentLength = 3580890
            },
            ["https://module-files.example/PART/Modules/Noise.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Noise.zip",
                LastModified = "Fri, 10 Jan 2025 20:41:31 GMT",
                ETag = "\"efc48134023a717aff5bfc6d859264f2\"",
                ContentLength = 15866921
            },
            ["https://module-files.example/PART/Modules/Talker0.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker0.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:55 GMT",
                ETag = "\"fa4e87f9c5c6ad471e6bab283d4fa96c-4\"",
                ContentLength = 30392924
            },
            ["https://module-files.example/PART/Modules/Talker1.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker1.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:57 GMT",
                ETag = "\"71026b48dce0a65d6247cfec1e077d95-4\"",
                ContentLength = 32415252
            },
            ["https://module-files.example/PART/Modules/Talker2.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker2.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:58 GMT",
                ETag = "\"d47c81f5a2aff3d7f545c7a504fa2acd-4\"",
                ContentLength = 31208113
            },
            ["https://module-files.example/PART/Modules/Talker3.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker3.zip",
                LastModified = "Mon, 08 Feb 2021 15:55:59 GMT",
                ETag = "\"57e61890d556d00f8884d7bffde3a860-5\"",
                ContentLength = 33822974
            },
            ["https://module-files.example/PART/Modules/Talker4.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker4.zip",
                LastModified = "Mon, 08 Feb 2021 15:56:01 GMT",
                ETag = "\"c4ff07774e918fe31ea0def385b9ad4c-5\"",
                ContentLength = 34008252
            },
            ["https://module-files.example/PART/Modules/Talker5.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker5.zip",
                LastModified = "Mon, 08 Feb 2021 15:56:03 GMT",
                ETag = "\"a80f9f558dd085969e12a3df04dd07c4-4\"",
                ContentLength = 32382978
            },
            ["https://module-files.example/PART/Modules/Talker6.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker6.zip",
                LastModified = "Mon, 08 Feb 2021 15:56:03 GMT",
                ETag = "\"8df8202483fbc9f888b02a8a53db924c-4\"",
                ContentLength = 31813418
            },
            ["https://module-files.example/PART/Modules/Talker7.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/Talker7.zip",
                LastModified = "Mon, 08 Feb 2021 15:56:05 GMT",
                ETag = "\"244b212e3c5e9646b2a19d2481c635a4-4\"",
                ContentLength = 30401667
            },
            ["https://module-files.example/PART/Modules/TalkerGR0.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR0.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"e1d53ad044235d92124950d30b6102cd-3\"",
                ContentLength = 38750800
            },
            ["https://module-files.example/PART/Modules/TalkerGR1.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR1.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"0d83d3a53d7b9045ecb60ad940705844-3\"",
                ContentLength = 36286186
            },
            ["https://module-files.example/PART/Modules/TalkerGR2.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR2.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"e89b4b80bcd7bb3aad40746eb9e6eb8d-3\"",
                ContentLength = 40516870
            },
            ["https://module-files.example/PART/Modules/TalkerGR3.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR3.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"888102e378ad8c1dc876bb845c3c9cb9-3\"",
                ContentLength = 36333212
            },
            ["https://module-files.example/PART/Modules/TalkerGR4.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR4.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"6f19d283ce0ba02d2dc10ac62e5c4fd0-3\"",
                ContentLength = 38984317
            },
            ["https://module-files.example/PART/Modules/TalkerGR5.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR5.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"bdf1307ae0dc9f37ee47f9c68ea39770-3\"",
                ContentLength = 42097519
            },
            ["https://module-files.example/PART/Modules/TalkerGR6.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR6.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"78cb9d90dfd85427589c7de6ae22c80d-3\"",
                ContentLength = 41868500
            },
            ["https://module-files.example/PART/Modules/TalkerGR7.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerGR7.zip",
                LastModified = "Tue, 07 Jan 2025 20:52:30 GMT",
                ETag = "\"e0c015bd3c7bd5ed9be70236d7f4db97-3\"",
                ContentLength = 37605641
            },
            ["https://module-files.example/PART/Modules/TalkerSP0.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP0.zip",
                LastModified = "Tue, 30 Nov 2021 20:32:21 GMT",
                ETag = "\"dbfb06f1c17f73b3bf6231d5ec032f2c-3\"",
                ContentLength = 38809225
            },
            ["https://module-files.example/PART/Modules/TalkerSP1.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP1.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"fe73905ebb2fc87681a4dee1e5f09d30-3\"",
                ContentLength = 39151071
            },
            ["https://module-files.example/PART/Modules/TalkerSP2.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP2.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"6385355bb645b5e07b72a06d9a9491f6-3\"",
                ContentLength = 38493175
            },
            ["https://module-files.example/PART/Modules/TalkerSP3.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP3.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"c7a90ec21fc5f31aa828319c65868bc7-3\"",
                ContentLength = 38241700
            },
            ["https://module-files.example/PART/Modules/TalkerSP4.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP4.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"c5d2031cb78f42c88bfc9152d02326b7-3\"",
                ContentLength = 38750853
            },
            ["https://module-files.example/PART/Modules/TalkerSP5.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP5.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"08767f77ac3dc34951ad429bf78f2fd4-3\"",
                ContentLength = 38777315
            },
            ["https://module-files.example/PART/Modules/TalkerSP6.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP6.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"c58a21dd99329f595f8d02059b856687-3\"",
                ContentLength = 38474999
            },
            ["https://module-files.example/PART/Modules/TalkerSP7.zip"] = new CacheMetadata
            {
                SourceUrl = "https://module-files.example/PART/Modules/TalkerSP7.zip",
                LastModified = "Tue, 30 Nov 2021 20:34:38 GMT",
                ETag = "\"5c4dce2bb35bb892c8c0fc36418323ed-3\"",
                ContentLength = 38180610
            }
        };

        /// <summary>
        /// Looks up the table by exact key and returns true with the stored metadata on a hit. On a
        /// miss it returns false and sets metadata to its default value. The path must be the full
        /// URL, not a local file path or bare file name. For example, passing the exact ACT.zip URL
        /// returns true with a ContentLength of 16868805, while passing just "ACT.zip" returns
        /// false.
        /// </summary>
        public static bool TryGetMetadata(string path, out CacheMetadata metadata)
        {
            // Dictionary.TryGetValue throws ArgumentNullException for a null key, so a null path
            // raises an exception here rather than returning false. Callers that may hold a null
            // path must check it first.
            return _legacyMetadata.TryGetValue(path, out metadata);
        }
    }
}

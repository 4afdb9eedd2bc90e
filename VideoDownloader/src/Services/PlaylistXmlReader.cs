/*
 * Keeps a mapping from playlist id to output directory in an XML file under the default playlists
 * history folder, stored as a serialized list of key/value elements. Each add reads the whole
 * file, updates the first entry with the same key or appends a new one, and writes the whole list
 * back. Any read or deserialization failure reads as an empty list, and serialization failures are
 * logged instead of thrown.
 */
namespace VideoDownloader.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using Common;

    using Settings;
    using VideoDownloader.Common.Tools;

    using NLog;

    public class PlaylistXmlReader : IPlaylistXmlReader
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both paths are taken from UserSettings when the instance is created, so a later change
        /// to that setting does not affect an existing reader.
        /// </summary>
        string _defaultPlaylistsHistoryPath = UserSettings.DefaultPlaylistsHistoryPath;
        string _playlistDictionaryPath = Path.Combine(UserSettings.DefaultPlaylistsHistoryPath, "PlaylistDictionary.xml");

        public PlaylistXmlReader()
        {
        }

        /// <summary>
        /// Null or empty ids are ignored.
        /// </summary>
        public void AddPlaylistToPlaylistDictionary(string id, string outputDirectory)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            var exists = false;
            var dictionaryElement = new DictionaryElement();
            dictionaryElement.Key = id;
            dictionaryElement.Value = outputDirectory;

            var dictionary = this.ReadXmlDictionary();
            // Only the first matching entry is updated. If the file holds duplicates, the others
            // keep their old values.
            foreach (var item in dictionary.Where(element => element.Key == dictionaryElement.Key))
            {
                item.Value = dictionaryElement.Value;
                exists = true;
                break;
            }

            if (!exists)
            {
                dictionary.Add(dictionaryElement);
            }

            this.WriteXmlDictionary(dictionary);
        }

        /// <summary>
        /// Builds a new dictionary from the file on every call, so changes made to the returned
        /// object are not saved.
        /// </summary>
        public SerializableDictionary<string, string> GetPlaylistDictionary()
        {
            var sourceDictionary = new SerializableDictionary<string, string>();
            var dictionary = this.ReadXmlDictionary();
            foreach (var dictionaryElement in dictionary)
            {
                sourceDictionary.Add(dictionaryElement.Key, dictionaryElement.Value);
            }

            return sourceDictionary;
        }

        /// Creates dictionary
        private List<DictionaryElement> ReadXmlDictionary()
        {
            List<DictionaryElement> dictionary;

            // A missing file, bad XML or an access error all give an empty list, so the next write
            // replaces the file with only the new entry.
            try
            {
                var serializer = new XmlSerializer(typeof(List<DictionaryElement>));

                using (var reader = new StreamReader(this._playlistDictionaryPath))
                {
                    dictionary = (List<DictionaryElement>)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                dictionary = new List<DictionaryElement>();
            }

            return dictionary;
        }

        private void WriteXmlDictionary(List<DictionaryElement> dictionary)
        {
            // Creates the folder before writing. This call is outside the try, so a failure here
            // reaches the caller.
            FilenameTools.EnsureFolder(this._defaultPlaylistsHistoryPath);
            try
            {
                var serializer = new XmlSerializer(typeof(List<DictionaryElement>));
                // Opening with append set to false overwrites the whole file.
                using (var writer = new StreamWriter(this._playlistDictionaryPath, false))
                {
                    serializer.Serialize(writer, dictionary);
                }
            }
            catch (Exception e)
            {
                Logger.WarnException("Failed to save playlist XML dictionary", e);
            }
        }

        /// <summary>
        /// A public type with public fields and an implicit parameterless constructor, which is
        /// what XmlSerializer needs to read and write each entry.
        /// </summary>
        public class DictionaryElement
        {
            public string Key;
            public string Value;
        }
    }
}

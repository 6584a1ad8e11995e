// Stands in for Brendan Grant's file-association library (BrendanGrant.Helpers.FileAssociation:
// FileAssociationInfo, ProgramAssociationInfo, ProgramVerb), which no package feed here serves.
// Only what AssociationManager calls, written on Registry.ClassesRoot (under Mono the registry is
// kept in files, in MONO_REGISTRY_PATH when that is set).
using Microsoft.Win32;

namespace BrendanGrant.Helpers.FileAssociation
{
    /// <summary>
    /// The key HKCR\&lt;extension&gt;, whose default value is the ProgID.
    /// </summary>
    public class FileAssociationInfo
    {
        readonly string _extension;

        public FileAssociationInfo(string extension)
        {
            _extension = extension;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(_extension))
                    return key != null;
            }
        }

        /// <summary>
        /// Null when the key or its default value is missing; setting creates the key.
        /// </summary>
        public string ProgID
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(_extension))
                    return key == null ? null : key.GetValue("") as string;
            }
            set
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(_extension))
                    key.SetValue("", value);
            }
        }

        public FileAssociationInfo Create(string progId)
        {
            ProgID = progId;
            return this;
        }
    }

    /// <summary>
    /// The key HKCR\&lt;ProgID&gt; with its shell verbs.
    /// </summary>
    public class ProgramAssociationInfo
    {
        readonly string _progId;

        public ProgramAssociationInfo(string progId)
        {
            _progId = progId;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(_progId))
                    return key != null;
            }
        }

        public ProgramAssociationInfo Create()
        {
            Registry.ClassesRoot.CreateSubKey(_progId).Close();
            return this;
        }

        /// <summary>
        /// Writes HKCR\&lt;ProgID&gt;\shell\&lt;verb&gt;\command = the verb's command, replacing one
        /// written before.
        /// </summary>
        public void AddVerb(ProgramVerb verb)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(_progId + @"\shell\" + verb.Name + @"\command"))
                key.SetValue("", verb.Command);
        }
    }

    /// <summary>
    /// A shell verb: its name ("open") and the command line it runs, stored as given.
    /// </summary>
    public class ProgramVerb
    {
        public ProgramVerb(string name, string command)
        {
            Name = name;
            Command = command;
        }

        public string Name { get; private set; }
        public string Command { get; private set; }
    }
}

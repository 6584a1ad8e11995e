/*
 * Reports and sets which program identifier given file extensions map to, using one
 * FileAssociationInfo per extension; the overload taking an executable path also makes sure a
 * program entry exists and gives it an open verb.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace BrendanGrant.Helpers.FileAssociation
{
    class AssociationManager
    {
        public String[] CheckAssociation(String progId, params string[] extensions)
        {
            List<string> notAssociated = new List<string>(extensions.Length);

            foreach(String extension in extensions)
            {
                FileAssociationInfo fai = new FileAssociationInfo(extension);

                // Extensions that are missing or point to another ProgID are returned; e.g. ".a"
                // mapped to progId and ".b" missing yield [".b"].
                if (!fai.Exists || fai.ProgID != progId)
                {
                    notAssociated.Add(extension);
                }
            }

            return notAssociated.ToArray();
        }

        public void Associate(String progId, String executablePath, params string[] extensions) 
        {
            foreach (String extension in extensions)
            {
                FileAssociationInfo fai = new FileAssociationInfo(extension);

                if (!fai.Exists)
                    fai.Create(progId);

                // Set even right after Create, so extensions mapped elsewhere are reassigned to
                // progId.
                fai.ProgID = progId;
            }

            ProgramAssociationInfo pai = new ProgramAssociationInfo(progId);

            if (!pai.Exists)
                pai.Create();

            // Added on every call, whether or not the program entry already existed.
            pai.AddVerb(new ProgramVerb("open", executablePath));
        }

        public void Associate(String progId, params string[] extensions) 
        {
            foreach (String extension in extensions)
            {
                FileAssociationInfo fai = new FileAssociationInfo(extension);
                if (!fai.Exists)
                    fai.Create(progId);

                fai.ProgID = progId;
            }
        }
    }
}

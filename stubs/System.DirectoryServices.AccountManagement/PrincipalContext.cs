// Stand-in for Active Directory (System.DirectoryServices.AccountManagement) under Mono: a domain's
// accounts are the lines "DOMAIN\user:password" of the text file named by the variable SSO_DIRECTORY.
using System;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public class PrincipalContext : IDisposable
    {
        private readonly string name;

        public PrincipalContext(ContextType contextType, string name)
        {
            this.name = name;
        }

        // True only when the directory file lists this domain's user with this password
        public bool ValidateCredentials(string userName, string password)
        {
            string directory = Environment.GetEnvironmentVariable("SSO_DIRECTORY");
            if (string.IsNullOrEmpty(directory) || !File.Exists(directory))
            {
                return false;
            }
            // Domain and user names are not case-sensitive, passwords are
            foreach (string line in File.ReadAllLines(directory))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && string.Equals(line.Substring(0, colon), name + "\\" + userName, StringComparison.OrdinalIgnoreCase) && line.Substring(colon + 1) == password)
                {
                    return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
        }
    }
}

using System.IO;

namespace genericsso
{
    // Keeps data.ini encrypted at rest with the key of the static password encryptor
    public static class FileEncryptor
    {
        private const string Key = "PLACEHOLDER-KEY-0123456789ABCDEF";

        public static void EncryptFile(string inputFile, string outputFile)
        {
            File.WriteAllText(outputFile, AesOperation.EncryptString(Key, File.ReadAllText(inputFile)));
        }

        public static void DecryptFile(string inputFile, string outputFile)
        {
            File.WriteAllText(outputFile, AesOperation.DecryptString(Key, File.ReadAllText(inputFile)));
        }
    }
}

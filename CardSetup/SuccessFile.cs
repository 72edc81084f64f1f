/*
 * Marks a drive as prepared by keeping an empty file named "success" at the path the injected
 * drive info resolves on that drive. Create writes it, Delete removes it, and Exists reports
 * whether it is there, each logging its step.
 */
using System.IO;
using NLog;

namespace CardSetup
{
    public class SuccessFile
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly IDriveInfo driveInfo;

        private string SuccessFilePath
        {
            get { return driveInfo.GetPathOnDrive("success"); }
        }

        public SuccessFile(IDriveInfo driveInfo)
        {
            this.driveInfo = driveInfo;
        }

        public void Create()
        {
            logger.Info("Creating success file");
            // File.Create returns an open stream, so closing it at once releases the handle and
            // leaves an empty file.
            File.Create(SuccessFilePath).Close();
            logger.Info("Creating success file done");
        }

        public void Delete()
        {
            logger.Info("Deleting success file");
            File.Delete(SuccessFilePath);
            logger.Info("Deleting success file done");
        }

        public bool Exists()
        {
            var exists = File.Exists(SuccessFilePath);
            if (exists)
            {
                logger.Info("Success file found");
                return exists;
            }
            // A missing file is logged as an error, not info.
            logger.Error("Success file not found");
            return exists;
        }
    }
}

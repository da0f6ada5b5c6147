/*
 * Wraps single file and directory operations from System.IO and logs each one. The exceptions
 * listed in each catch are turned into error log entries, so the caller carries on. Only
 * DeleteDirectory tells the caller whether it succeeded. The methods share no state besides the
 * logger, so they can be called in any order.
 */
using log4net;
using System.IO;
using System.Reflection;

namespace FTUTools.Windows
{
    public class FileDirectoryAccess
    {
        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Creates the directory and any missing parent directories
        /// </summary>
        /// <param name="path">Directory to create</param>
        public void CreateDirectory(string path)
        {
            try
            {
                logger.InfoFormat("Creating Directory:{0}", path);
                // An existing directory is not an error here, and every missing parent on the path
                // is created too.
                Directory.CreateDirectory(path);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Create Directory Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Create Directory IOException", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Create Directory path is invalid", e);
            }
            catch (System.NotSupportedException e)
            {
                logger.Error("Create Directory path format not supported", e);
            }
        }

        /// <summary>
        /// Moves a file to a new location
        /// </summary>
        /// <param name="source">File to move</param>
        /// <param name="destination">New location of the file</param>
        public void MoveFile(string source, string destination)
        {
            try
            {
                logger.InfoFormat("Moving File:{0} to:{1}", source, destination);
                // When the destination already exists File.Move throws IOException, which is
                // logged below, and the source file stays where it was.
                File.Move(source, destination);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Move File Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Move File IOException", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Move File path is invalid", e);
            }
            catch (System.NotSupportedException e)
            {
                logger.Error("Move File path format not supported", e);
            }
        }

        /// <summary>
        /// Deletes a file, nothing is done when the file is not there
        /// </summary>
        /// <param name="path">File to delete</param>
        public void DeleteFile(string path)
        {
            try
            {
                // A missing file is skipped without a log entry, so deleting twice is harmless.
                if (File.Exists(path))
                {
                    logger.InfoFormat("Deleting File:{0}", path);
                    File.Delete(path);
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Delete File Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Delete File IOException", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Delete File path is invalid", e);
            }
            catch (System.NotSupportedException e)
            {
                logger.Error("Delete File path format not supported", e);
            }
        }

        /// <summary>
        /// Deletes a directory with everything it holds
        /// </summary>
        /// <param name="path">Directory to delete</param>
        /// <returns><c>true</c> if the directory existed and is gone or else <c>false</c></returns>
        public bool DeleteDirectory(string path)
        {
            // Stays false both when no directory is found and when a caught exception stops the
            // delete.
            var returnValue = false;
            try
            {
                if (Directory.Exists(path))
                {
                    logger.InfoFormat("Deleting Directory:{0}", path);
                    // The recursive flag removes everything inside. Without it a directory that is
                    // not empty would throw IOException.
                    Directory.Delete(path, true);
                    // Checks again after the delete, so true means the directory is really gone
                    // from the path.
                    returnValue = !Directory.Exists(path);
                }
                else
                {
                    logger.InfoFormat("No Directory found at:{0}", path);
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Delete Directory Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Delete Directory IOException", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Delete Directory path is invalid", e);
            }
            // A caller that gets false cannot tell a missing directory from a failed delete,
            // except through the log.
            return returnValue;
        }
    }
}

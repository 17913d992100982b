// Stand-in for the XNA content pipeline (not served here): the MSBuild task that builds each
// source asset with its processor into OutputDirectory as <Name>.xnb.
using System;
using System.IO;
using Microsoft.Build.Framework;

namespace Microsoft.Xna.Framework.Content.Pipeline.Tasks
{
    public class BuildContent : ITask
    {
        public IBuildEngine BuildEngine { get; set; }
        public ITaskHost HostObject { get; set; }

        /// <summary>
        /// Each item is a source file, with the metadata Name (the output's name before .xnb) and
        /// Processor.
        /// </summary>
        public ITaskItem[] SourceAssets { get; set; }

        [Required]
        public string OutputDirectory { get; set; }

        /// <summary>
        /// Builds every asset, logging an error for each that fails; false when any failed.
        /// </summary>
        public bool Execute()
        {
            bool success = true;
            Directory.CreateDirectory(OutputDirectory);
            foreach (ITaskItem asset in SourceAssets ?? new ITaskItem[0])
            {
                string processorName = asset.GetMetadata("Processor");
                ContentProcessor processor = ContentProcessor.Create(processorName);
                string source = ContentProcessor.FindFile(asset.ItemSpec);
                try
                {
                    if (processor == null) { throw new InvalidOperationException("Cannot find content processor \"" + processorName + "\"."); }
                    if (source == null) { throw new FileNotFoundException("Source file not found: " + asset.ItemSpec); }
                    processor.Process(source, Path.Combine(OutputDirectory, asset.GetMetadata("Name") + ".xnb"));
                }
                catch (Exception e)
                {
                    BuildEngine.LogErrorEvent(new BuildErrorEventArgs("", "", asset.ItemSpec, 0, 0, 0, 0, e.Message, "", "BuildContent"));
                    success = false;
                }
            }
            return success;
        }
    }
}

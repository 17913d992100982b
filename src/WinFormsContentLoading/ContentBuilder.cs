using System.Diagnostics;
using System.IO;
using Microsoft.Build.BuildEngine;
using Microsoft.Xna.Framework.Content.Pipeline.Tasks;

namespace WinFormsContentLoading
{
    /// <summary>
    /// Builds content files into .xnb files through MSBuild and the content pipeline's BuildContent
    /// task. It keeps a build folder of its own under the temp folder, one per process; the built
    /// files land in its bin\Content, which is OutputDirectory.
    /// </summary>
    public class ContentBuilder
    {
        private string buildDirectory;
        private Engine msBuildEngine;
        private Project buildProject;
        private BuildItemGroup items;
        private ErrorLogger errorLogger = new ErrorLogger();

        public string OutputDirectory
        {
            get { return Path.Combine(Path.Combine(buildDirectory, "bin"), "Content"); }
        }

        public ContentBuilder()
        {
            buildDirectory = Path.Combine(Path.Combine(Path.GetTempPath(), "WinFormsContentLoading"), Process.GetCurrentProcess().Id.ToString());
            Directory.CreateDirectory(buildDirectory);

            msBuildEngine = new Engine();
            msBuildEngine.RegisterLogger(errorLogger);

            // One target that runs BuildContent over the Compile items; the project's folder is
            // the build folder, so relative paths in the sources resolve from there.
            buildProject = new Project(msBuildEngine);
            buildProject.FullFileName = Path.Combine(buildDirectory, "content.contentproj");
            buildProject.AddNewUsingTaskFromAssemblyFile("BuildContent", typeof(BuildContent).Assembly.Location);
            BuildTask task = buildProject.Targets.AddNewTarget("Build").AddNewTask("BuildContent");
            task.SetParameterValue("SourceAssets", "@(Compile)");
            task.SetParameterValue("OutputDirectory", OutputDirectory);
            buildProject.DefaultTargets = "Build";
            items = buildProject.AddNewItemGroup();
        }

        /// <summary>
        /// Adds a file to build as name.xnb, with the given processor (and importer, when one is
        /// named).
        /// </summary>
        public void Add(string filename, string name, string importer, string processor)
        {
            BuildItem item = items.AddNewItem("Compile", filename, true);
            item.SetMetadata("Name", name);
            if (!string.IsNullOrEmpty(importer)) { item.SetMetadata("Importer", importer); }
            if (!string.IsNullOrEmpty(processor)) { item.SetMetadata("Processor", processor); }
        }

        /// <summary>
        /// Removes every file added so far.
        /// </summary>
        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Builds the files added; returns the build's errors, one a line, or "" when there were
        /// none.
        /// </summary>
        public string Build()
        {
            errorLogger.Errors.Clear();
            buildProject.Build();
            return string.Join("\n", errorLogger.Errors.ToArray());
        }
    }
}

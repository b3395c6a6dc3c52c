using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Disto;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Storage of cmi project, document and scene files on disk, plus the stereo, sketch and
	/// preview data packed inside them.
	/// </summary>
	public interface ICmiPersistence
	{
		/// <summary>
		/// Settings used by the persistence, exposed so callers share the same instance.
		/// </summary>
		ISettingsService SettingsService { get; }

		/// <summary>
		/// Returns the paths of all cmi files known to the persistence.
		/// </summary>
		IList<string> GetCmiFilePaths();

		/// <summary>
		/// Returns at most count paths, most recent first.
		/// </summary>
		IList<string> GetMostRecentCmiFilePaths(int count);

		/// <summary>
		/// Returns the paths of the items stored under the given project.
		/// </summary>
		IList<string> GetProjectItemsPaths(DistoFile project);

		/// <summary>
		/// Loads a file by its name rather than by full path.
		/// </summary>
		DistoFile LoadDistoFileForName(string name);

		/// <summary>
		/// Loads a file from its full cmi path.
		/// </summary>
		DistoFile LoadDistoFile(string cmiFilePath);

		/// <summary>
		/// Creates the working directory used by the persistence; name kept as used by callers.
		/// </summary>
		void CreateAlrinorDirectory();

		/// <summary>
		/// Saves the currently assigned disto file.
		/// </summary>
		/// <param name="distoFile">The disto file to save with all data</param>
		void SaveDistoFile(DistoFile distoFile);

		/// <summary>
		/// Copies the user data from various persistences (e.g user information from UserService) and copies
		/// data into the DistoFile for saving.
		/// </summary>
		/// <param name="file">The file to set the user data to.</param>
		void CopyUserDataToFile(DistoFile file);

		/// <summary>
		/// Gets the file name for the given metadata name.
		/// </summary>
		string GetFileName(string metadataName);

		/// <summary>
		/// Gets a name with valid chars for the given name.
		/// </summary>
		string GetNameWithValidChars(string name);

		/// <summary>
		/// Gets the new file path with the new name.
		/// </summary>
		/// <param name="path">The path to the file</param>
		/// <param name="newName">The new file name</param>
		/// <returns>The new path</returns>
		string GetNewFilePath(string path, string newName);

		/// <summary>
		/// Gets the new directory path.
		/// </summary>
		/// <param name="path">The old path containing the directory</param>
		/// <param name="newName">The new name</param>
		/// <returns>A new path with the new directory name</returns>
		string GetNewDirectoryPath(string path, string newName);

		/// <summary>
		/// Decompresses the stereo zip file and deploys the scene stereo data to the disto engine working folder.
		/// </summary>
		/// <param name="file">Document or project which contains the stereo zip file</param>
		/// <param name="sceneId">Id of the scene</param>
		Scene DeployStereoDataForImaging(DistoFile file, IdType sceneId);

		/// <summary>
		/// Writes the stereo working data of the scene back into the file; counterpart of
		/// DeployStereoDataForImaging.
		/// </summary>
		void SaveStereoData(DistoFile file, IdType sceneId);

		/// <summary>
		/// Decompress the specified scene stereo zip file.
		/// </summary>
		/// <param name="compressedFilePath">Scene stereo zip file path</param>
		void DecompressStereo(string compressedFilePath);

		/// <summary>
		/// Compress the document sketch photo
		/// </summary>
		/// <param name="file">The parent file with the microdata</param>
		/// <param name="documentId">The document id</param>
		void CompressSketchFoto(DistoFile file, IdType documentId);

		/// <summary>
		/// Extracts the sketch photo from a microdata file
		/// </summary>
		void ExtractSketchFoto(DistoFile file, IdType documentId);

		/// <summary>
		/// Moves a document to a project, but does not move project items like other documents.
		/// If the destination project does not exist, it will be created.
		/// </summary>
		/// <param name="source">The document.</param>
		/// <param name="destination">The existing or new project</param>
		/// <returns>The new document file or null.</returns>
		DistoFile MoveScene(DistoFile source, DistoFile destination);

		/// <summary>
		/// Moves a document to a project, but does not move project items like other documents.
		/// If the destination project does not exist, it will be created.
		/// </summary>
		/// <param name="source">The document.</param>
		/// <param name="destination">The existing or new project</param>
		/// <returns>The new document file or null.</returns>
		DistoFile MoveDocumentPlan(DistoFile source, DistoFile destination);

		/// <summary>
		/// Renames the file name of the cmi file but not the cmi file metadata name.
		/// </summary>
		/// <param name="path">The path to the file</param>
		/// <param name="newName">The new file name</param>
		string RenameCmiFile(string path, string newName);

		/// <summary>
		/// Renames a directory path. Also updates all files and documents that are in this directory.
		/// </summary>
		/// <param name="path">The path to the directory.</param>
		/// <param name="newName">The new directory name.</param>
		/// <param name="fileContents">The files that could be in the directory.</param>
		/// <returns>The new directory path</returns>
		string RenameDirectory(string path, string newName, DistoFileContents fileContents);

		/// <summary>
		/// Deletes the given disto file from disk.
		/// </summary>
		/// <param name="file">Path to cmi file</param>
		void DeleteDistoFile(DistoFile file);

		/// <summary>
		/// Removes one document from the file; the file itself stays on disk.
		/// </summary>
		void DeleteDocumentFromDistoFile(DistoFile file, Document document);

		/// <summary>
		/// Returns the sketch photo last extracted by ExtractSketchFoto, so call that first.
		/// </summary>
		JpgImage GetSketchPhoto();

		/// <summary>
		/// Compresses the preview of a scene stereo data
		/// </summary>
		/// <param name="file">The file that contains the stereo data</param>
		/// <param name="sceneId">The id of the scene</param>
		/// <param name="jpgData">The preview image as jpg</param>
		void CompressPreview(DistoFile file, IdType sceneId, byte[] jpgData);

		/// <summary>
		/// Extract the preview of a scene stereo data
		/// </summary>
		/// <param name="file">The file that contains the stereo data</param>
		/// <param name="sceneId">The id of the scene</param>
		byte[] ExtractPreview(DistoFile file, IdType sceneId);

		/// <summary>
		/// Creates a project from a document file that belongs to the project.
		/// </summary>
		/// <param name="name">The project name.</param>
		/// <returns>The new project file or null.</returns>
		DistoFile CreateProject(string name);

		/// <summary>
		/// Gets the project for a document.
		/// </summary>
		/// <param name="file">The document file that belongs to the project.</param>
		/// <returns>
		/// The project file or null.
		/// </returns>
		DistoFile GetProject(DistoFile file);

		/// <summary>
		/// True when the file is part of a project, which decides whether GetProject can return
		/// one.
		/// </summary>
		bool BelongsToProject(DistoFile file);

		/// <summary>
		/// Gets the name of the file from a file path without extension.
		/// </summary>
		/// <param name="path">The path.</param>
		string GetName(string path);

		/// <summary>
		/// Determines whether the disto file exists.
		/// </summary>
		/// <param name="file">The file.</param>
		bool DistoFileExist(DistoFile file);

		/// <summary>
		/// Returns the path part of a file path; see also GetDirectoryName.
		/// </summary>
		string GetPath(string filePath);
		/// <summary>
		/// Returns the directory name of a file path.
		/// </summary>
		string GetDirectoryName(string filePath);

		/// <summary>
		/// Returns at most count project paths, most recent first.
		/// </summary>
		IList<string> GetMostRecentCmiProjectsPaths(int count);

		/// <summary>
		/// Removes a scene from a document.
		/// </summary>
		/// <param name="document">The document file</param>
		/// <param name="scene">The scene file</param>
		/// <returns>A new document file.</returns>
		DistoFile DetachSceneFromDocument(DistoFile document, DistoFile scene);

		/// <summary>
		/// Gets a document scene.
		/// </summary>
		/// <param name="document">The document that contains the scene</param>
		/// <param name="sceneFileName">The file name of the scene</param>
		/// <returns>The scene file</returns>
		DistoFile GetDocumentScene(DistoFile document, string sceneFileName);

		/// <summary>
		/// Moves a document with its items into the destination project and returns the new file.
		/// </summary>
		DistoFile MoveDocumentToProject(DistoFile source, DistoFile destination);

		/// <summary>
		/// Converts a standalone scene into a document.
		/// </summary>
		/// <param name="file">The scene.</param>
		/// <returns>A new document file or null.</returns>
		DistoFile ConvertToDocument(DistoFile file);

		/// <summary>
		/// True when the file lies inside a project.
		/// </summary>
		bool IsInProject(DistoFile distoFile);

		/// <summary>
		/// True when the file, typically a scene, lies inside a document.
		/// </summary>
		bool IsInDocument(DistoFile distoFile);

		/// <summary>
		/// Returns the paths of the items stored under the given document.
		/// </summary>
		IList<string> GetDocumentItemsPaths(DistoFile document);

		/// <summary>
		/// Returns the document that holds the given scene.
		/// </summary>
		DistoFile GetDocumentFromScene(DistoFile file);

		/// <summary>
		/// Returns at most count plan file paths, most recent first.
		/// </summary>
		IList<string> GetMostRecentPlanCmiFilePaths(int count);

		/// <summary>
		/// Determines whether a scene cmi file path exists in a document. 
		/// </summary>
		/// <param name="documentPath">The path to the document.</param>
		/// <param name="sceneCmiFileName">The cmi file name of the scene.</param>
		bool CmiFilePathExists(string documentPath, string sceneCmiFileName);

		/// <summary>
		/// Returns at most count capture paths of documents in the given project, most recent
		/// first.
		/// </summary>
		IList<string> GetMostRecentDocumentCaptureCmiFilePaths(DistoFile project, int count);

		/// <summary>
		/// Extracts the point-to-point 3D photo of the document so GetMeasure3DPhoto can return it.
		/// </summary>
		void ExtractP2PMeasure3DPhoto(DistoFile file, IdType documentId);

		/// <summary>
		/// Returns the photo last extracted by ExtractP2PMeasure3DPhoto.
		/// </summary>
		JpgImage GetMeasure3DPhoto();

		/// <summary>
		/// Packs the given photo bytes into the document, the counterpart of
		/// ExtractP2PMeasure3DPhoto.
		/// </summary>
		void CompressP2PMeasure3DPhoto(DistoFile file, IdType documentId, byte[] dataBytes);
	}
}

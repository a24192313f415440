/*
 * Holds process-wide session state: the loaded versioned models keyed by base URI, which of them
 * is editable, and project and user details. Mode is derived on every read from the access levels
 * of all loaded models and the optional read-only switch. VersionedModels and the IsEditable
 * checks derive each model's editability from that mode and the current editable key. Load and
 * SetCurrentEditableModel are the only places that change which model is editable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.Library;
using Obtevia.Log;

namespace Obtevia
{
    /// <summary>
    /// Static class for access to the current session.
    /// Contains all loaded/uploaded Projects and Models as well as information about the current user.
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// Optional hook. When it is set and returns true, it forces ReadOnly mode even if a model
        /// has full access, but it does not override NoModel or Public.
        /// </summary>
        public static Func<bool> DoReadOnlySwitch = null;
        
       
        /// <summary>
        /// Keyed by the model's base URI, so loading the same URI again replaces the entry.
        /// </summary>
        private static readonly Dictionary<string, VersionedModel> _versionedModels = new Dictionary<string, VersionedModel>();
        /// <summary>
        /// Base URI of the single model that may be edited.
        /// </summary>
        private static string _currentlyEditableModel = null;

        public static List<string> OlderVersionModels = new List<string>();
        public static List<string> ConflictModels = new List<string>();
        
        public static readonly LibraryContext Libraries = new LibraryContext();

        public static string ProjectId;
        public static string ProjectName;

        public static string UserId;
        public static string UserName;
        public static byte[] UserAvatar;
        private static string _userEmail;
        
        public static bool IsNewUser = false;

        public static int? WhatsNewMessageVersion;
        
        /// <summary>
        /// Reflects the current Mode of the session. 
        /// See all Sessions modes for more details
        /// </summary>
        public static SessionMode Mode
        {
            get
            {
                // Checks run in order and the first match wins: one NoAccess model makes the whole
                // session NoModel, and one Public model makes it Public. Example: one Full and one
                // Public model give Public, while two Full models with no switch give Edit.
                if(!_versionedModels.Any() || _versionedModels.Values.Any(m => m.Access == ModelAccess.NoAccess))
                    return SessionMode.NoModel;
                if(_versionedModels.Values.Any(m => m.Access == ModelAccess.Public))
                    return SessionMode.Public;
                if (DoReadOnlySwitch != null && DoReadOnlySwitch())
                    return SessionMode.ReadOnly;
                // Edit needs at least one Full model; otherwise the session is ReadOnly.
                if(_versionedModels.Values.All(m => m.Access != ModelAccess.Full))
                    return SessionMode.ReadOnly;
                return SessionMode.Edit;
            }
        }

        public static IEnumerable<(VersionedModel model, CurrentModelAccess access)> VersionedModels
        {
            get
            {
                // Mode is read once so that every pair uses the same value.
                SessionMode currentMode = Mode;
                switch (currentMode)
                {
                    case SessionMode.Edit:
                        // In Edit mode each model gets Editable, NotEditable or NeverEditable; in
                        // every other mode all models are NeverEditable.
                        return _versionedModels.Values.Select(model =>
                            (model, GetCurrentModelAccess(model, currentMode)));
                    default:
                        return _versionedModels.Values.Select(model =>
                            (model, CurrentModelAccess.NeverEditable));
                }
            }
        }
        
        public static bool TryGetCurrentEditableModel(out VersionedModel result)
        {
            // Returns false outside Edit mode or when no model has been marked editable.
            if (Mode != SessionMode.Edit || _currentlyEditableModel.IsNullOrEmpty())
            {
                result = null;
                return false;
            }
            result = _versionedModels[_currentlyEditableModel];
            return true;
        }

        /// <summary>
        /// Yields every loaded model regardless of its access.
        /// </summary>
        public static IEnumerable<Model> AllModels => VersionedModels.Select(pair => pair.model.Model);
        

        
        /// <summary>
        /// Determine accessibility of the specified Model
        /// </summary>
        public static bool IsEditable(this VersionedModel model)
        {
            // Check if session as a whole is editable
            return GetCurrentModelAccess(model, Mode) == CurrentModelAccess.Editable;
        }
        

        public static bool IsEditable(Model model)
        {
            var versionedModel = GetVersionedModel(model);
            return versionedModel != null && versionedModel.IsEditable();
        }

        public static VersionedModel GetVersionedModel(Model model)
        {
            // Returns null when no loaded entry holds this model.
            return _versionedModels.Values.FirstOrDefault(vm => vm.Model == model);
        }
        

        public static bool IsEditable(this CurrentModelAccess access)
        {
            return access == CurrentModelAccess.Editable;
        }

        /// <summary>
        /// Example: in Edit mode, a Full model whose BaseUri differs from the current key is
        /// NotEditable and can become editable through SetCurrentEditableModel. A model without
        /// Full access is NeverEditable.
        /// </summary>
        private static CurrentModelAccess GetCurrentModelAccess(VersionedModel model, SessionMode mode)
        {
            // If mode is not Edit, model is not editable
            
            // If model is not full access, it cannot be editable
            if(mode != SessionMode.Edit || model.Access != ModelAccess.Full)
                return CurrentModelAccess.NeverEditable;
            // Only one model should be editable at a time!
            if (model.BaseUri != _currentlyEditableModel)
                return CurrentModelAccess.NotEditable;
            return CurrentModelAccess.Editable;
        }
        
        public static async Task<VersionedModel> Load(ModelUri uri)
        {
            // Returns null without touching session state when the client load yields nothing.
            var model = await VersionedModel.LoadInClient(uri);
            if (model == null)
                return null;
            // Project name and id come from the first loaded model, and later loads do not
            // overwrite them until Clear.
            if (ProjectName == null)
                ProjectName = uri.ProjectName;
            if (ProjectId == null)
                ProjectId = model.ProjectId;
            _versionedModels[uri.BaseUri] = model;
            // A Full-access load makes this model the editable one, replacing any earlier choice.
            if(uri.Access == ModelAccess.Full)
                _currentlyEditableModel = uri.BaseUri;
            return model;
        }

        public static void SetCurrentEditableModel(VersionedModel model)
        {
            SetCurrentEditableModel(model.BaseUri);
        }

        public static void SetCurrentEditableModel(string baseUri)
        {
            // Only a loaded, Full-access model can become editable; otherwise an ArgumentException
            // is thrown and the current choice stays.
            if(!_versionedModels.TryGetValue(baseUri, out var model))
                throw new ArgumentException($"{baseUri} is not loaded in Session.");
            if(model.Access != ModelAccess.Full)
                throw new ArgumentException($"{baseUri} is not accessible for editing.");
            _currentlyEditableModel = baseUri;
        }
        
        public static string UserEmail
        {
            get => _userEmail;
            // Setting the email also sets the context user id, which falls back to a fixed text
            // when the email is null.
            set
            {
                _userEmail = value;
                Context.Instance.User.Id = value ?? "No Email Available";
            }
        }

        public static void SetUser(UserLaunchDataView userView)
        {
            // A null view switches the session to the public user.
            if (userView == null)
            {
                SetPublicUser();
                return;
            }
            IsNewUser = userView.ShowOnboardingData;
            WhatsNewMessageVersion = userView.WhatsNewMessageVersion;
            // Missing id and name are replaced with fixed fallback texts.
            UserId = userView.Id ?? "no id available";
            UserName = userView.Name ?? "Unknown User";
            UserAvatar = userView.Avatar;
            // Assigned through the property so that the context user id is updated as well.
            UserEmail = userView.Email;
        }
    
        public static void SetPublicUser()
        {
            IsNewUser = true;
            UserId = "public";
            UserName = "Public User";
            UserAvatar = null;
            UserEmail = "public.user@public.com";
        }

        public static void SetLocalTestUser()
        {
            (string userName, string userId, string userEmail) = QEnvironment.DevelopmentUser;
            // Only name, id and email are set here; the other user fields keep their values.
            UserName = userName;
            UserId = userId;
            UserEmail = userEmail;
        }

        /// <summary>
        /// Clears the session
        /// </summary>
        public static void Clear()
        {
            // Resets project and user fields and removes all loaded models, which makes Mode
            // report NoModel.
            ProjectName = null;
            ProjectId = null;
            UserId = null;
            UserName = null;
            UserAvatar = null;
            _userEmail = null;
            _versionedModels.Clear(); 
        }
    }
}

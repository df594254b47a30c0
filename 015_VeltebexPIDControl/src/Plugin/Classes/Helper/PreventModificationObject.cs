using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.Core.Components;
using Protocols.PreventModification;
using Veltebex.PIDControl.Properties;

namespace Veltebex.PIDControl.Classes.Helper {
    // Resources here is Properties.Resources, not the namespace Veltebex.PIDControl.Resources.
    using Resources = Veltebex.PIDControl.Properties.Resources;

    // PreventOptions: the copy in src\Classes\Helper\PreventOptions.cs is built.

    /// <summary>
    /// Classe que gerencia o uso de tipos de objetos no projeto.
    /// </summary>
    [TypeGuid("{0F6D2A53-7C1E-4B8A-9E35-5A2D8C41B7E0}")]
    [SystemInterface("Protocols.PreventModification.IPreventObjectModification")]
    public class PreventModificationObject : IPreventObjectModification {

        /// <summary>
        /// Contrutor da classe
        /// </summary>
        public PreventModificationObject() {
            // The lists must exist before Add runs below.
            _objects = new List<PreventModificationObject.PreventObject>();
            _suspendedObjectGuid = new List<Guid>();

            //Previne que o tipo de objeto IGVLObject seja modificado. Neste caso, a GVL RETAIN do PID é previnida
            Add(typeof(IGVLObject), PreventOptions.All, PIDControlObjectFactory.IsPidRetainGVL);

            //Previne que o tipo de objeto PIDControlObject seja modificado
            Add(typeof(PIDControlObject), PreventOptions.Modify);

            //Eventos
            SystemInstances.ObjectMgr.ObjectModificationRequested += PreventModification;
            SystemInstances.ObjectMgr.ObjectRemoving += PreventRemove;
            SystemInstances.ObjectMgr.ObjectRenaming += PreventRename;
        }

        /// <summary>
        /// Adiciona um tipo de objeto para ser previnido.
        /// </summary>
        /// <param name="objectType">Tipo de objeto</param>
        public void Add(Type objectType) {
            AddObject(objectType);
        }

        /// <summary>
        /// Adiciona um tipo de objeto com os atributos a serem previnidos.
        /// </summary>
        /// <param name="objectType">Tipo de objeto</param>
        /// <param name="options">Atributos a serem prevenidos</param>
        public void Add(Type objectType, PreventOptions options) {
            // Each Add appends a new entry, even when the type is already present.
            AddObject(objectType).Options = options;
        }

        /// <summary>
        /// Adiciona um tipo de objeto com os atributos a serem previnidos. Uma função predicado associado ajuda a filtrar aquilo que se busca previnir. Ex: O predicado IsPidRetainGVL diz se a GVL é retain, será previnida.
        /// </summary>
        /// <param name="objectType">Tipo de objeto</param>
        /// <param name="options">Atributos a serem previnidos</param>
        /// <param name="predicateMos">Função que verifica se o objeto atual vai ser retido</param>
        public void Add(Type objectType, PreventOptions options, Predicate<IMetaObjectStub> predicateMos) {
            var po = AddObject(objectType);
            po.Options = options;
            po.Predicate = predicateMos;
        }

        /// <summary>
        /// Suspende a proteções de todos os objetos.
        /// </summary>
        public void SuspendAll() {
            _suspendAll = true;
        }

        /// <summary>
        /// Retoma as proteções de todos os objetos.
        /// </summary>
        public void ResumeAll() {
            // Also drops per-object suspensions, so every protection applies again.
            _suspendAll = false;
            _suspendedObjectGuid.Clear();
        }

        /// <summary>
        /// Suspende a proteção de determinado objeto.
        /// </summary>
        /// <param name="objectGuid">Identificador do objeto</param>
        public void Suspend(Guid objectGuid) {
            if (!_suspendedObjectGuid.Contains(objectGuid))
                _suspendedObjectGuid.Add(objectGuid);
        }

        /// <summary>
        /// Retoma a proteção de determinado objeto
        /// </summary>
        /// <param name="objectGuid">Identificador do objeto</param>
        public void Resume(Guid objectGuid) {
            _suspendedObjectGuid.Remove(objectGuid);
        }

        /// <summary>
        /// Puts the guards in force for every object: the suspensions end.
        /// </summary>
        public void Start() {
            ResumeAll();
        }

        /// <summary>
        /// Remove todas as proteções associadas.
        /// </summary>
        public void ResetAllProtections() {
            _objects.Clear();
            _suspendedObjectGuid.Clear();
        }
        #region Private

        /// <summary>
        /// Defaults: all options on and a predicate that matches every object of the type.
        /// </summary>
        PreventModificationObject.PreventObject CreateObject(Type objectType) {
            return new PreventModificationObject.PreventObject {
                Type = objectType,
                Options = PreventOptions.All,
                IsSuspende = false,
                Predicate = IsAlwaysTrue
            };
        }

        PreventModificationObject.PreventObject AddObject(Type objectType) {
            var po = CreateObject(objectType);
            _objects.Add(po);
            return po;
        }

        void PreventModification(object sender, ObjectCancelEventArgs e) {
            if ((FindObjectType(e.ProjectHandle, e.ObjectGuid) & PreventOptions.Modify) > 0) {
                e.Cancel(new PreventModificationObjectException(Resources.PreventModificationObject_Modify));
            }
        }

        void PreventRemove(object sender, ObjectCancelEventArgs e) {
            if ((FindObjectType(e.ProjectHandle, e.ObjectGuid) & PreventOptions.Remove) > 0) {
                e.Cancel(new PreventModificationObject.PreventModificationObjectException(Resources.PreventModificationObject_Remove));
            }
        }

        void PreventRename(object sender, ObjectRenamingEventArgs e) {
            if ((FindObjectType(e.ProjectHandle, e.ObjectGuid) & PreventOptions.Rename) > 0) {
                e.Cancel(new PreventModificationObjectException(Resources.PreventModificationObject_Rename));
            }
        }

        PreventOptions FindObjectType(int projectHandle, Guid objectGuid) {
            // Objects missing from the project and a global suspend both disable protection.
            if (!SystemInstances.ObjectMgr.ExistsObject(projectHandle, objectGuid) || _suspendAll) {
                return PreventOptions.None;
            }

            var mos = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            PreventModificationObject.PreventObject po = null;

            // The last matching entry wins, so a later Add overrides an earlier one for the same
            // object.
            foreach (var p in _objects) {
                if (p.Type.IsAssignableFrom(mos.ObjectType) && p.Predicate(mos))
                    po = p;
            }

            var suspended = _suspendedObjectGuid.Contains(mos.ObjectGuid);
            // No match, a suspended entry or a suspended object guid all mean no protection.
            if ((po == null || (po != null && po.IsSuspende)) || suspended) {
                return PreventOptions.None;
            }

            return po.Options;
        }

        bool IsAlwaysTrue(IMetaObjectStub mos) {
            return true;
        }

        PreventModificationObject.PreventObject FindObject(IMetaObjectStub mos) {
            foreach (var p in _objects) {
                if (p.Type.IsAssignableFrom(mos.ObjectType) && p.Predicate(mos))
                    return p;
            }
            return null;
        }

        static Type FindObjectType(Type search, IEnumerable<Type> types) {
            foreach (Type objType in types) {
                if (objType.IsAssignableFrom(search))
                    return objType;
            }

            return null;
        }

        bool _suspendAll;
        List<PreventModificationObject.PreventObject> _objects;
        List<Guid> _suspendedObjectGuid;

        #endregion Private

        public class PreventModificationObjectException : Exception {
            public PreventModificationObjectException(string message) : base(message) { }
        }

        class PreventObject {
            public Type Type { get; set; }
            public PreventOptions Options { get; set; }
            public bool IsSuspende { get; set; }
            public Predicate<IMetaObjectStub> Predicate { get; set; }
        }

        /// <summary>
        /// Guards the objects of the type that the predicate accepts (every one where it is null):
        /// edits through any of the options' ways cancel the modification, Rename the renaming and
        /// Delete the removal.
        /// </summary>
        public void Add(Type objectType, ModificationOption options, Predicate<IMetaObjectStub> predicateMos) {
            var prevent = PreventOptions.None;
            if ((options & (ModificationOption.All & ~ModificationOption.ObjectStructure)) != 0)
                prevent |= PreventOptions.Modify;
            if ((options & ModificationOption.Rename) != 0)
                prevent |= PreventOptions.Rename;
            if ((options & ModificationOption.Delete) != 0)
                prevent |= PreventOptions.Remove;
            Add(objectType, prevent, predicateMos ?? IsAlwaysTrue);
        }
    }
}

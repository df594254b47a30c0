namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Implementations are expected to call ActiveManager before changes are tracked;
    /// SaveAllObjectsInCache flushes pending cached objects to the database.
    /// </summary>
    public interface IObjectsModifyingManager
    {

        /// <summary>
        ///  Activa el manager que interviene cuando se modifica, inserta o elimina un registro.
        /// </summary>
        void ActiveManager();

        /// <summary>
        /// Guarda en la DB todos los objetos que están en la memoria cache de la aplicación y aún faltan por guardar en la DB.
        /// </summary>
        void SaveAllObjectsInCache();

    }
}

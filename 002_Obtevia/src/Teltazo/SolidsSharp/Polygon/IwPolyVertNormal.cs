/*
 * Holds a vertex normal and an integer value, with a user count so that the object marks itself
 * disposed when its last user is removed.
 */
using System;
using Teltazo.SolidsSharp.Core;


namespace Teltazo.SolidsSharp.Polygon
{
    [Serializable]
    public class IwPolyVertNormal : IDisposable
    {
        private bool disposed;
        public int m_lNumUsers;
        public int m_lLongValue;
        public IwVector3d m_vNormal;

        public IwPolyVertNormal()
        {
            m_lNumUsers = 0;
        }

        /// <summary>
        /// Copies the value and normal but not the user count, so the copy starts with no users.
        /// </summary>
        public IwPolyVertNormal(IwPolyVertNormal crPVNormal)
        {
            m_lNumUsers = 0;
            m_lLongValue = crPVNormal.m_lLongValue;
            m_vNormal = crPVNormal.m_vNormal;
        }

        public int GetLongValue()
        {
            return m_lLongValue;
        }

        public void SetLongValue(int lLongValue)
        {
            m_lLongValue = lLongValue;
        }

        public void AddUser()
        {
            m_lNumUsers++;
        }

        public void RemoveUser()
        {
            m_lNumUsers--;
            // Disposal happens only when the count lands exactly on zero, e.g. one AddUser
            // followed by one RemoveUser.
            DeleteIfNoUsers();
        }

        public void DeleteIfNoUsers()
        {
            if (m_lNumUsers == 0)
            {
                Dispose();
            }
        }

       protected virtual void Dispose(bool disposing)
       {
          // The flag is the only state this sets, and only on the first call.
          if (!this.disposed)
          {
               // Note disposing has been done.
               disposed = true;
          }
       }

       public void Dispose()
       {
          // Dispose of unmanaged resources.
          Dispose(true);
          // Suppress finalization.
          GC.SuppressFinalize(this);
       }
   }
}

/*
 * Holds a quality account and its iButtons, and reads and writes them through the data manager.
 * Two lists track pending iButton changes, one for additions and one for removals. IButtons merges
 * both with the stored list. Save hands the account to the data manager, deletes the pending
 * removals and clears both lists. Identity is the last positive key, kept in _id, so Equals and
 * GetHashCode keep working after Delete.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.ComponentModel;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Quality account (UTENTI row) in the local database. iButtons added with AddIButton or removed
    /// with RemoveIButton wait in memory until Save; SaveIButton and DeleteIButton write at once.
    /// </summary>
    internal class MSADBJobQualityProductionAccount : JobQualityAccount, IJobQualityProductionAccount
    {
        private MSADBDataManager _dataSource;
        private int _id;
        private int _pk;
        /// <summary>
        /// Pending additions. AddIButton keeps them unique and never null or empty.
        /// </summary>
        private readonly List<String> _iButtonCollection = new List<String>();
        /// <summary>
        /// Pending removals. This list can hold duplicates, because RemoveIButton adds without
        /// checking.
        /// </summary>
        private readonly List<String> _removedIButtons = new List<String>();

        internal IEnumerable<String> IButtonCollection
        {
            get { return _iButtonCollection; }
        }

        internal int IButtonCollectionCount
        {
            get { return _iButtonCollection.Count; }
        }

        private MSADBDataManager Manager
        {
            get
            {
                if (_dataSource == null)
                {
                    throw new JobException(JobError.UndefinedProvider);
                }
                return _dataSource;
            }
        }

        // Binding shows the record's own fields as columns: key, new-flag and child lists stay hidden.
        [Browsable(false)]
        public int PK
        {
            get { return _pk; }
            set
            {
                // Only a positive key updates _id. Setting PK to 7 and then to 0 leaves _id at 7
                // while IsNew becomes true.
                if (IsValid(value))
                {
                    _id = value;
                }
                _pk = value;
            }
        }

        [Browsable(false)]
        public bool IsNew
        {
            get { return _pk <= 0; }
        }

        internal MSADBJobQualityProductionAccount(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionAccount(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            _dataSource = dataSource;
            if (reader != null)
            {
                // PK and Nome are cast directly and must be non-null. Descrizione and ParolaChiave
                // use "as", so a DBNull gives null.
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                Description = reader["Descrizione"] as string;
                Password = reader["ParolaChiave"] as string;
            }
        }

        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var account = obj as MSADBJobQualityProductionAccount;
            // An account that was never saved has _id 0 and is not equal to anything, not even
            // itself.
            return account != null && IsValid(_id) && IsValid(account._id) && _id == account._id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        /// <summary>
        /// The stored iButtons not removed, followed by those still waiting for Save.
        /// </summary>
        [Browsable(false)]
        public String[] IButtons
        {
            get
            {
                var list = new List<String>();
                // A new account skips the query, so the list starts empty.
                if (!IsNew)
                {
                    using (MSADBDataManagerSession session = Manager.OpenSession())
                    {
                        list.AddRange(Manager.SelectJobQualityAccountIButton(session, this));
                    }
                    // Example: stored {A, B}, removed {B} and pending {C, A} give {A, C}.
                    list.RemoveAll(_removedIButtons.Contains);
                }
                foreach (String iButton in _iButtonCollection)
                {
                    // Pending additions that are already stored are not added a second time.
                    if (!list.Contains(iButton))
                        list.Add(iButton);
                }
                return list.ToArray();
            }
        }

        [Browsable(false)]
        public int IButtonsCount
        {
            // Each read rebuilds IButtons, which opens a session when the account is saved.
            get { return IButtons.Length; }
        }

        public void Save()
        {
            Manager.SaveJobQualityAccount(new IJobQualityProductionAccount[] { this });
            // DeleteIButton writes nothing while IsNew is true. If the account is still new after
            // the save, its pending removals are dropped by the Clear below.
            DeleteIButton(_removedIButtons);
            _iButtonCollection.Clear();
            _removedIButtons.Clear();
        }

        public void Delete()
        {
            if (IsNew) return;
            Manager.DeleteJobQualityAccount(new IJobQualityProductionAccount[] { this });
            // _id keeps the old key, so equality with earlier copies still holds.
            PK = 0;
        }

        public void SaveIButton(String iButton)
        {
            SaveIButton(new String[] { iButton });
        }

        public void SaveIButton(IEnumerable<String> iButtons)
        {
            // An unsaved account has no row to attach iButtons to, so this throws DataNotValid.
            // DeleteIButton returns quietly in the same case.
            if (IsNew)
            {
                throw new JobException(JobError.DataNotValid);
            }
            // If the write throws, Close(true) is skipped and disposing the session rolls it back.
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.SaveJobQualityAccountIButton(session, this, iButtons);
                session.Close(true);
            }
        }

        public void DeleteIButton(String iButton)
        {
            DeleteIButton(new String[] { iButton });
        }

        public void DeleteIButton(IEnumerable<String> iButtons)
        {
            if (IsNew) return;
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityAccountIButton(session, this, iButtons);
                session.Close(true);
            }
        }

        public void DeleteIButton()
        {
            if (IsNew) return;
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityAccountIButton(session, this);
                session.Close(true);
            }
        }

        public void AddIButton(String iButton)
        {
            AddIButton(new String[] { iButton });
        }

        public void AddIButton(IEnumerable<String> iButtons)
        {
            foreach (String iButton in iButtons)
            {
                // A null or empty value is never added, but it is still taken off the pending
                // removals.
                if (!String.IsNullOrEmpty(iButton) && !_iButtonCollection.Contains(iButton))
                    _iButtonCollection.Add(iButton);
                _removedIButtons.Remove(iButton);
            }
        }

        public void RemoveIButton(String iButton)
        {
            // The iButton is queued for deletion even if it was never stored.
            _iButtonCollection.Remove(iButton);
            _removedIButtons.Add(iButton);
        }

        public void RemoveIButton(IEnumerable<String> iButtons)
        {
            foreach (String iButton in iButtons)
                RemoveIButton(iButton);
        }

        public void RemoveIButton()
        {
            // IButtons may query the database. Its result queues every current iButton, stored or
            // pending, for deletion at Save.
            _removedIButtons.AddRange(IButtons);
            _iButtonCollection.Clear();
        }

        public bool HasIButton(String iButton)
        {
            // Pending additions answer true without a query. Pending removals are not consulted,
            // so a stored iButton that is queued for removal still reports true until Save.
            if (_iButtonCollection.Contains(iButton))
                return true;
            if (IsNew)
                return false;
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.ExistsJobQualityAccountIButton(session, this, iButton);
            }
        }
    }
}

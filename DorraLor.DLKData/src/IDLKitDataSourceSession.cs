/*
 * Non-public session contract with Open and Close, where Close takes a commit flag.
 */
using System;

namespace DorraLor.DLKData
{
    interface IDLKitDataSourceSession
    {
        void Open();
        void Close(Boolean toCommit);
    }
}

/*
 * Round-trips a static map from owner name to a list of accounts through a binary file. Start
 * fills two sample owners with three accounts each, writes the map, clears it and reads it back.
 * The file holds the owner count, then for each owner its key, its account count and each
 * account's name and number. Deserialize must read these fields in exactly the order that
 * Serialize and Account.Serialize write them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Account : MonoBehaviour
{
    public string AccountName { get; set; }
    public int AccountNumber { get; set; }

    /// <summary>
    /// Writes the name as a length-prefixed string, then the number as a 4-byte int; the instance
    /// Deserialize reads the same two fields in the same order.
    /// </summary>
    internal void Serialize(BinaryWriter bw)
    {
        bw.Write(AccountName);
        bw.Write(AccountNumber);
    }

    internal void Deserialize(BinaryReader br)
    {
        AccountName = br.ReadString();
        AccountNumber = br.ReadInt32();
    }

    /// <summary>
    /// Static, so one map is shared by every Account instance, including the entries created by
    /// Deserialize.
    /// </summary>
    private static Dictionary<string, List<Account>> accounts = new Dictionary<string, List<Account>>();

    private void Start()
    {
        // sample data
        string key1 = "Bob";
        List<Account> acct1 = new List<Account>(); ;
        acct1.Add(AddAccount("A", 1));
        acct1.Add(AddAccount("B", 2));
        acct1.Add(AddAccount("C", 3));
        accounts.Add(key1, acct1);

        string key2 = "Tom";
        List<Account> acct2 = new List<Account>(); ;
        acct2.Add(AddAccount("A1", 11));
        acct2.Add(AddAccount("B1", 22));
        acct2.Add(AddAccount("C1", 33));
        accounts.Add(key2, acct2);

        string DataPath = @"C:\accounts";

        Serialize(DataPath);
        // After the clear, the reloaded map holds only what came back from the file.
        accounts.Clear();
        Deserialize(DataPath);
    } 

    private static void Serialize(string OutputFile)
    {
        // FileMode.Create truncates an existing file or creates a new one.
        using (Stream stream = File.Open(OutputFile, FileMode.Create))
        {
            BinaryWriter bw = new BinaryWriter(stream);

            // Write the number of list entries to the stream.
            bw.Write(accounts.Count);
            foreach (var kvp in accounts)
            {
                bw.Write(kvp.Key);
                bw.Write(kvp.Value.Count);
                foreach (Account ac in kvp.Value)
                {
                    ac.Serialize(bw);
                }
            }
        }
    }

    private static void Deserialize(string InputFile)
    {
        accounts.Clear();
        // FileMode.Open throws if the file does not exist, and a file that ends early makes the
        // reader throw EndOfStreamException.
        using (Stream stream = File.Open(InputFile, FileMode.Open))
        {
            BinaryReader br = new BinaryReader(stream);
            int cAccts = br.ReadInt32();
            for (int i = 0; i < cAccts; i++)
            {
                string key_1 = br.ReadString();
                // Each owner's account count tells the inner loop how many name and number pairs
                // to read.
                int cValues = br.ReadInt32();
                List<Account> list1 = new List<Account>();
                for (int j = 0; j < cValues; j++)
                {
                    Account ac = new Account();
                    ac.Deserialize(br);
                    list1.Add(ac);
                }
                accounts.Add(key_1, list1);
            }
        }
    }

    /// <summary>
    /// Used only by Start to build the sample entries.
    /// </summary>
    private static Account AddAccount(string AccountName, int AccountNumber)
    {
        return new Account
        {
            AccountName = AccountName,
            AccountNumber = AccountNumber,
        };
    }
}

/*
 * Event payload pairing an integer id with a message, both set once in the constructor through
 * private setters.
 */
using UnityEngine;


public class MyEventArgs : EventBase
{
    string message;
    int id;

    public MyEventArgs(int _id, string _message)
    {
        Id = _id;
        Message = _message;
    }
    public string Message
    {
        get { return message; }
        private set { message = value; }
    }
    public int Id
    {
        get { return id; }
        private set { id = value; }
    }
}

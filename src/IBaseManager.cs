/*
 * Abstract base that gives subclasses a public Guid Id field.
 */
using System;

public abstract class IBaseManager {
    public Guid Id;

    protected IBaseManager() {

    }
  

}

/*
 * Template for validating an entity. Subclasses implement four checks, and Validate stores the
 * entity and runs them in a fixed order. A check can fail in two ways. It can throw, which stops
 * the remaining checks at once, or it can set Error, which lets all four checks run before error
 * is called. valid runs only when neither happens.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;

namespace WELLEVAN.Validate
{
    /// <summary>
    /// 验证模板:依次检查权限、参数、实体、再次检查权限.
    /// 检查抛出异常或写下Error时调用error,否则调用valid
    /// </summary>
    public abstract class ValidateTemplete<T>
    {
        public string Error { get; set; }
        public Action Act { get; set; }
        public int keyID { get; set; }
        public T Entity { get; private set; }

        /// <summary>
        /// 当前用户所在群组的权限
        /// </summary>
        public Right power
        {
            // Read on each access, so it always reflects the current request's user group.
            get { return BlogInfo.Instance().CurrentUser.Group.Power; }
        }

        public void ShowError(string error)
        {
            // Throwing ends the sequence right away and carries the message to error through
            // Validate's catch.
            throw new Exception(error);
        }

        public abstract void checkPower();
        public abstract void checkArgument();
        public abstract void checkEntity();
        public abstract void checkPowerAgain();

        public void Validate(T entity, CallValid valid, CallError error)
        {
            Entity = entity;
            try
            {
                checkPower();
                checkArgument();
                checkEntity();
                checkPowerAgain();
            }
            catch (Exception e)
            {
                error.Invoke(e.Message);
                return;
            }
            // Reached only when no check threw. A non-empty Error set by any check still counts as
            // a failure.
            if (!string.IsNullOrEmpty(Error))
            {
                error.Invoke(Error);
                return;
            }
            valid.Invoke();
        }
    }
}

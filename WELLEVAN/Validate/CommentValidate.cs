/*
 * Permission and existence checks for editing or deleting a comment, using the Act, keyID, power
 * and Entity members of its ValidateTemplete base. Updates need an Edit level of at least 1 in
 * both permission checks. Deletes pass checkPower with Delete 1, but checkPowerAgain then also
 * requires Delete 2 unless the current user wrote the comment or its article; e.g. Delete 1 on
 * someone else's comment fails there.
 */
using System;

using WELLEVAN.Entity;
using WELLEVAN.Common;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Validate
{
    public class CommentValidate : ValidateTemplete<Comment> 
    {
        /// <summary>
        /// 检查权限
        /// </summary>
        public override void checkPower()
        {
            switch (Act)//评论编辑和删除权限
            {
                case Action.Update:
                    if (power.Edit < 1) throw new Exception("没有权限进行此操作");
                    break;
                case Action.Delete:
                    if (power.Delete < 1) throw new Exception("没有权限进行此操作");
                    break;
                default:
                    break;
            }
        }
        public CommentValidate(Action act, int keyID)
        {
            this.Act = act;
            this.keyID = keyID;
        }
        public override void checkArgument()
        {
        }

        public override void checkEntity()
        {
            // A null Entity means no comment was loaded for the key, so validation stops here.
            if (Entity == null)
            {
                throw new Exception("评论不存在");
            }
        }
        public override void checkPowerAgain()
        {
            User user = BlogInfo.Instance().CurrentUser;
            switch (Act)
            {
                case Action.Update:
                    if (power.Edit < 1) throw new Exception("没有权限进行此操作");
                    break;
                case Action.Delete:
                    if (user.UserID != Entity.Article.AuthorID &&
                        user.UserID != Entity.AuthorID &&
                        power.Delete < 2)
                    {
                        throw new Exception("没有权限进行此操作");
                    }
                    break;
            }

        }
    }
}

-- SkySchool database
CREATE TABLE [dbo].[Students] ([Id] uniqueidentifier NOT NULL PRIMARY KEY)
GO

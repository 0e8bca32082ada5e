<?xml version="1.0" encoding="utf-8"?>
<!-- The index page: the packages with their classes, then the diagrams and view-action definitions. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/contents">
    <html>
      <head><title>Model documentation</title><link rel="stylesheet" type="text/css" href="style.css"/></head>
      <body>
        <h1>Model documentation</h1>
        <xsl:apply-templates select="packages/Package"/>
        <h2>Diagrams</h2>
        <ul><xsl:apply-templates select="diagrams/*|vacdiagrams/*" mode="link"/></ul>
        <h2>View-action definitions</h2>
        <ul><xsl:apply-templates select="vacdefinitions/*" mode="link"/></ul>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="Package">
    <h2><xsl:value-of select="Name"/></h2>
    <div><xsl:value-of select="doc" disable-output-escaping="yes"/></div>
    <ul><xsl:apply-templates select="Class" mode="link"/></ul>
    <xsl:apply-templates select="Package"/>
  </xsl:template>
  <xsl:template match="*" mode="link">
    <li><a href="{@href}.htm"><xsl:value-of select="Name"/></a></li>
  </xsl:template>
</xsl:stylesheet>
